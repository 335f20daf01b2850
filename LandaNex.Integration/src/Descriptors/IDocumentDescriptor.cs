using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описыает документ.
    /// </summary>
    [ComVisible(false)]
    public interface IDocumentDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает тип документа.
        /// </summary>
        string DocumentType
        {
            // DocumentType is the code that the package's FindDocumentsByType matches against.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает тип содержимого (MIME-тип).
        /// </summary>
        string ContentType
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает содержимое.
        /// </summary>
        byte[] Content
        {
            // Content is never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает размер содержимого в байтах.
        /// </summary>
        long ContentSize
        {
            // ContentSize is a long, so it can exceed the int range.
            get;
        }


        /// <summary>
        /// Вернуть подписи документа
        /// </summary>
        [NotNull]
        ICollection<ISignatureDescriptor> GetSignatures();

        /// <summary>
        /// Выдать поток, содержащий содержимое документа (не сериализуется).
        /// </summary>
        Stream GetStream();
    }
}
