/*
 * Exceptions for a package that lacks a requested document; the message carries the package's
 * circulation id and transaction type plus the missing document id or type, so package must be
 * non-null.
 */
using System;
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public class PackageDocumentNotFoundException : Exception
    {
        public PackageDocumentNotFoundException(Package package, Guid documentId)
            : base(string.Format("В пакете c идентификатором документооборота \"{0}\" и типом транзакции \"{1}\" не найден документ с идентификатором \"{2}\".", package.DCId, package.TransactionType, documentId))
        {
        }

        public PackageDocumentNotFoundException(Package package, string documentType)
            : base(string.Format("В пакете c идентификатором документооборота \"{0}\" и типом транзакции \"{1}\" не найден документ типа \"{2}\".", package.DCId, package.TransactionType, documentType))
        {
        }
    }
}
