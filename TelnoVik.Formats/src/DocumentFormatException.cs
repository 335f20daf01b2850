using System;

namespace TelnoVik.Formats
{
    /// <summary>
    /// A report file that can't be read as any known document; the factories wrap every failure in it.
    /// </summary>
    public class DocumentFormatException : Exception
    {
        public DocumentFormatException(string message)
            : base(message)
        {
        }

        public DocumentFormatException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
