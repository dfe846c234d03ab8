namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// A file attached to a project, embedded in it or linked from it.
    /// </summary>
    public class AttachmentInfo
    {
        /// <summary>
        /// Gets or sets the attachment's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the file's path: the linked file, or the embedded copy.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the file's content type.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets whether the file is embedded or linked.
        /// </summary>
        public AttachmentType AttachmentType { get; set; }
    }
}
