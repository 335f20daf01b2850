using JetBrains.Annotations;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.Cryptography;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Builds a package document for sending.
    /// </summary>
    public interface IExternPackageDocumentFactory
    {
        /// <summary>
        /// Формирует ExternPackageDocument
        /// </summary>
        /// <param name="document">Документ</param>
        /// <param name="documentType">Тип документа. Если не указан будет браться из документа</param>
        /// <param name="compression">Тип компрессии</param>
        /// <param name="encryption">Тип шифрования.</param>
        /// <param name="recipientsCertificates">Список сертификатов для шифрования тела документа. Необходим если encryption = 'c'</param>
        [NotNull]
        ExternPackageDocument Create(
            [NotNull] IDocument document,
            [CanBeNull] string documentType,
            ExternCompressionEnum compression,
            ExternEncryptionEnum encryption,
            [NotNull] params Certificate[] recipientsCertificates);
    }
}
