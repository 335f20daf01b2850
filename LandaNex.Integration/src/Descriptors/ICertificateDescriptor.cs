using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает сертификат.
    /// </summary>
    [ComVisible(false)]
    public interface ICertificateDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает содержимое.
        /// </summary>
        byte[] Content
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Base64Content has no NotNull mark, unlike Content, so callers should allow for null.
        /// </summary>
        string Base64Content { get;  }

        /// <summary>
        /// Возвращает серийный номер.
        /// </summary>
        string SerialNumber
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает название владельца.
        /// </summary>
        string OwnerName
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает начало срока действия.
        /// </summary>
        DateTime ValidFrom
        {
            // ValidFrom and ValidTo bound the validity period. Both are non-nullable DateTime
            // values.
            get;
        }

        /// <summary>
        /// Возвращает окончание срока действия.
        /// </summary>
        DateTime ValidTo
        {
            get;
        }

        /// <summary>
        /// Возвращает печатный вид отпечатка.
        /// </summary>
        string Thumbprint
        {
            // Thumbprint is the printable form and is never null.
            [NotNull]
            get;
        }
    }
}
