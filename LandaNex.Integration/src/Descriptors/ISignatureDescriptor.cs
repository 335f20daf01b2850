using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает подпись.
    /// </summary>
    [ComVisible(false)]
    public interface ISignatureDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает сертификат.
        /// </summary>
        ICertificateDescriptor Certificate
        {
            // The signing certificate is never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает тип подписи.
        /// </summary>
        string SignatureType
        {
            // SignatureType is never null.
            [NotNull]
            get;
        }

        /// <summary>
        ///     Вернуть собственно подпись
        /// </summary>
        byte[] Content
        {
            // Content holds the signature bytes themselves, not the signed document.
            [NotNull]
            get;
        }
    }
}
