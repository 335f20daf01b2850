using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    /// <summary>
    /// The program and a server (or the program and its update) are of versions that do not work
    /// together.
    /// </summary>
    public class VersionsIncompatibilityException : ApplicationException
    {
        public VersionsIncompatibilityException(string message)
            : base(message)
        {
        }

        public VersionsIncompatibilityException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
