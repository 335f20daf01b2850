/*
 * Exception raised when data cannot be extracted from a received package; its message prefixes the
 * inner exception's message.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class PackageTransportException : Exception
    {
        public PackageTransportException(Exception innerException)
            : base(string.Format("Не удалось извлечь данные из полученного пакета:\n{0}", innerException.Message), innerException)
        {
        }
    }
}
