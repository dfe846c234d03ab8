using System;

namespace MelteRel.ApplicationBase.Interface.Exceptions
{
    /// <summary>
    /// Thrown when a context id is not registered.
    /// </summary>
    public class ContextNotRegisteredException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextNotRegisteredException"/> class.
        /// </summary>
        public ContextNotRegisteredException(string message)
            : base(message)
        {
        }
    }
}
