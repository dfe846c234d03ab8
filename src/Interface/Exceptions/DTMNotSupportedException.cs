using System;

namespace MelteRel.ApplicationBase.Interface.Exceptions
{
    /// <summary>
    /// Thrown when a project needs a DTM that is not supported.
    /// </summary>
    public class DTMNotSupportedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DTMNotSupportedException"/> class.
        /// </summary>
        public DTMNotSupportedException(string message)
            : base(message)
        {
        }
    }
}
