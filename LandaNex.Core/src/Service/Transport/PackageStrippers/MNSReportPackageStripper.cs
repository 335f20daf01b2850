/*
 * Extracts an MNS report transaction from a received package. Initialize takes the first document
 * of the type given at construction and converts its signatures to TypedSignature. It resolves the
 * organization, provider and inspection ids from the package's routing subjects and the
 * cryptography type from its name, then hands all of it to the virtual InitializeTransactionInfo.
 * The default InitializeTransactionInfo looks up the circulation, transaction and document types
 * by the names in the package, so subclasses can override only that step.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class MNSReportPackageStripper : PackageStripper
    {
        internal MNSReportPackageStripper(TransactionType transactionType, DocumentType documentType)
            : base(transactionType)
        {
            this.documentType = documentType;
        }

        protected override Type TransactionInfoType()
        {
            return typeof(MNSReportTransactionInfo);
        }

        protected override void Initialize(TransactionInfo transactionInfo, Package package)
        {
            var mnsReportTransactionInfo = (MNSReportTransactionInfo)transactionInfo;
            var document = FindFirstDocument(package, documentType);
            var packageSignatures = document.PackageSignatures;
            // Each package signature becomes one TypedSignature at the same index, mapped from its
            // role; zero signatures give an empty array.
            var signatures = new TypedSignature[packageSignatures.Length];
            for (var i = 0; i < packageSignatures.Length; ++i)
            {
                signatures[i] = new TypedSignature(packageSignatures[i]);
            }
            var organizationId = FindSubjectId(package, "Organization");
            // The provider id is taken from the immediate sender without checking that subject's
            // type.
            var providerId = package.ImmediateSender.Id;
            var inspectionId = FindSubjectId(package, "Inspection");
            var cryptographyType = CryptographyTypes.GetCryptographyType(package.CryptographyType);
            InitializeTransactionInfo(mnsReportTransactionInfo, package, document, cryptographyType,
                                      signatures, organizationId, providerId, inspectionId);
        }

        protected virtual void InitializeTransactionInfo(
            TransactionInfo transactionInfo, Package package, PackageDocument document,
            CryptographyType cryptographyType, TypedSignature[] typedSignatures,
            string organizationId, string providerId, string inspectionId)
        {
            var mnsReportTransactionInfo = (MNSReportTransactionInfo)transactionInfo;
            var dcType = DCTypes.GetDCType(package.DCType);
            var transactionType = dcType.GetTransactionType(package.TransactionType);
            var documentType = dcType.GetDocumentType(document.Type);
            var documentContent = document.ContentBytes;
            mnsReportTransactionInfo.Initialize(transactionType, documentType, document.Id, documentContent,
                                                cryptographyType, typedSignatures, organizationId, inspectionId);
        }

        /// <summary>
        /// Checks the four routing subjects in the fixed order initial sender, immediate sender,
        /// immediate recipient, final recipient and returns the Id of the first whose Type equals
        /// subjectType. If both senders match, the initial sender wins, and no match returns an
        /// empty string.
        /// </summary>
        private static string FindSubjectId(Package package, string subjectType)
        {
            if(package.InitialSender.Type == subjectType)
                return package.InitialSender.Id;
            if(package.ImmediateSender.Type == subjectType)
                return package.ImmediateSender.Id;
            if(package.ImmediateRecipient.Type == subjectType)
                return package.ImmediateRecipient.Id;
            if(package.FinalRecipient.Type == subjectType)
                return package.FinalRecipient.Id;
            return string.Empty;
        }

        /// <summary>
        /// Decides which document Initialize picks out of the package.
        /// </summary>
        private readonly DocumentType documentType;
    }
}
