namespace MelteRel.ApplicationBase.Interface.Helpers
{
    /// <summary>
    /// How a project is protected.
    /// </summary>
    public enum ProtectionType
    {
        /// <summary>Not protected.</summary>
        None,
        /// <summary>Not decided yet.</summary>
        UnDecided,
        /// <summary>Protected by a password.</summary>
        Password,
        /// <summary>The same as <see cref="Password"/>.</summary>
        PasswordProtection = Password
    }
}
