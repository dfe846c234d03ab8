// Stand-in for the FDT container's exceptions (OEMFDTContainer.Runtime.Exceptions).
using System;

namespace OEMFDTContainer.Runtime.Exceptions
{
    /// <summary>
    /// No installed DTM supports the requested device type.
    /// </summary>
    public class DTMNotInstalledException : Exception
    {
        public DTMNotInstalledException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A DTM failed to start.
    /// </summary>
    public class DTMStartException : Exception
    {
        public DTMStartException(string message)
            : base(message)
        {
        }

        public DTMStartException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
