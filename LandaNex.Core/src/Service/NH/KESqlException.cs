using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    /// <summary>
    /// A database error of SQL Server Compact, raised with a message that says what was being done.
    /// </summary>
    public class KESqlException : Exception
    {
        public KESqlException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
