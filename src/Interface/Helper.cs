using System;

namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// General helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Returns an id that no other call returns: the prefix followed by a new GUID.
        /// </summary>
        public static string GenerateUniqueId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N");
        }
    }
}
