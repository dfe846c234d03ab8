namespace MelteRel.ApplicationBase.Interface.Actions
{
    /// <summary>
    /// The state an action ended in.
    /// </summary>
    public enum ActionState
    {
        /// <summary>Not reported.</summary>
        None,
        /// <summary>The action completed.</summary>
        Complete,
        /// <summary>The action met an error.</summary>
        Error,
        /// <summary>The action failed.</summary>
        Failed,
        /// <summary>The action could not run.</summary>
        NotExecutable
    }
}
