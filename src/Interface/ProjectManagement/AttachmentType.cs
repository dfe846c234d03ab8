namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// How a file is attached to a project. The menu actions and the properties dialog use
    /// different names for the same two values.
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>A copy of the file is kept in the project.</summary>
        Embedded,
        /// <summary>The same as <see cref="Embedded"/>.</summary>
        EmbeddedFile = Embedded,
        /// <summary>The project keeps the file's path.</summary>
        Linked,
        /// <summary>The same as <see cref="Linked"/>.</summary>
        FileLink = Linked
    }
}
