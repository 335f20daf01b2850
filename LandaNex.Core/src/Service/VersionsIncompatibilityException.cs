namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    using System;

    /// <summary>
    /// The program and the server it talks to (or its update) are of versions that cannot work
    /// together; the message tells the user what to do.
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
