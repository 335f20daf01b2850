/*
 * Builds the package that asks for one earlier package. It serializes a PackageRequest carrying
 * the PackageId from a PackageTransferPackageRequestTransactionInfo and wraps it as a single
 * unsigned Request document of the package-request circulation.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageRequest;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageBuilders
{
    public class PackageTransferPackageRequestPackageBuilder : PackageBuilder
    {
        public PackageTransferPackageRequestPackageBuilder()
            : base(typeof(PackageTransferPackageRequestTransactionInfo))
        {
        }

        /// <summary>
        /// Ignores its argument and always answers with the Request transaction type.
        /// </summary>
        protected override DocumentCirculationsDescription.TransactionType TransactionType(TransactionInfo transactionInfo)
        {
            return transactionTypes.Request;
        }

        protected override PackageDocument PackageDocument(TransactionInfo transactionInfo)
        {
            // The cast throws InvalidCastException if any other TransactionInfo subtype is passed;
            // the base constructor's type argument records which one is expected.
            var documentContent = LoggableDCSerializer.Serialize(new PackageRequest(((PackageTransferPackageRequestTransactionInfo)transactionInfo).PackageInfo.PackageId));

            // The document carries no signatures.
            var documentSignaturesInfos = new PackageSignature[0];

            var documentType = documentTypes.Request;
            return new PackageDocument(documentType.Name, Guid.Empty, documentType.IsOpen,
                                       null, documentContent.AsMemoryStream(), documentSignaturesInfos,
                                       documentType.DefaultContentType.Name, false, false);
        }

        private static readonly PackageRequestTransactionTypes transactionTypes = DCTypes.PackageRequest.TransactionTypes;
        private static readonly PackageRequestDocumentTypes documentTypes = DCTypes.PackageRequest.DocumentTypes;
    }
}
