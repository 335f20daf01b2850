/*
 * Holds the transaction data objects passed between package builders, strippers and receivers,
 * each tied to one document circulation id. Most are created with only the id and filled later
 * through an Initialize method, which is how PackageStripper.Strip builds them by reflection;
 * request types instead take their data in the constructor. MNSReportTransactionInfo carries the
 * report-circulation payload, with subclasses for confirmations and reports. TypedSignature pairs
 * a signature type with its bytes and converts to and from PackageSignature.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfer;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Report;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    /// <summary>
    /// Root of every transaction data type; the circulation id is fixed at construction and read
    /// back by PackageBuilder.Build.
    /// </summary>
    public abstract class TransactionInfo
    {
        protected TransactionInfo(Guid documentCirculationId)
        {
            this.documentCirculationId = documentCirculationId;
        }

        internal Guid DocumentCirculationId
        {
            get { return documentCirculationId; }
        }

        private readonly Guid documentCirculationId;
    }

    /// <summary>
    /// The description stays an empty string until Initialize is called; each later call overwrites
    /// it.
    /// </summary>
    internal class ErrorTransactionInfo : TransactionInfo
    {
        public ErrorTransactionInfo(Guid documentCirculationGuid)
            : base(documentCirculationGuid)
        {
        }

        internal void Initialize(string errorDescription)
        {
            this.errorDescription = errorDescription;
        }

        internal string ErrorDescription
        {
            get { return errorDescription; }
        }

        private string errorDescription = string.Empty;
    }

    /// <summary>
    /// Carries only the circulation id, with no payload.
    /// </summary>
    internal class OrganizationListRequestTransactionInfo : TransactionInfo
    {
        internal OrganizationListRequestTransactionInfo(Guid documentCirculationGuid)
            : base(documentCirculationGuid)
        {
        }
    }

    /// <summary>
    /// Fields stay at their defaults (null string and array, DateTime.MinValue) until Initialize
    /// runs; OrganizationListPackageStripper calls it right after reflective construction.
    /// </summary>
    internal class OrganizationListTransactionInfo : TransactionInfo
    {
        public OrganizationListTransactionInfo(Guid documentCirculationId)
            : base(documentCirculationId)
        {
        }

        internal void Initialize(string userId, DateTime collectingUTCDateTime, OrganizationDescription[] organizationDescriptions)
        {
            this.userId = userId;
            this.collectingUTCDateTime = collectingUTCDateTime;
            this.organizationDescriptions = organizationDescriptions;
        }

        internal string UserId
        {
            get { return userId; }
        }

        internal DateTime CollectingUtcDateTime
        {
            get { return collectingUTCDateTime; }
        }

        internal OrganizationDescription[] OrganizationDescriptions
        {
            get { return organizationDescriptions; }
        }

        private string userId;
        private DateTime collectingUTCDateTime;
        private OrganizationDescription[] organizationDescriptions;
    }

    /// <summary>
    /// The latest package time is fixed at construction and cannot change afterwards.
    /// </summary>
    internal class PackageTransferLogRequestTransactionInfo : TransactionInfo
    {
        internal PackageTransferLogRequestTransactionInfo(Guid documentCirculationGuid, DateTime latestPackageDateTime)
            : base(documentCirculationGuid)
        {
            this.latestPackageDateTime = latestPackageDateTime;
        }

        internal DateTime LatestPackageDateTime
        {
            get { return latestPackageDateTime; }
        }

        private readonly DateTime latestPackageDateTime;
    }

    /// <summary>
    /// The transfers array is null until Initialize; the array passed in is stored by reference,
    /// not copied.
    /// </summary>
    internal class PackageTransferLogTransactionInfo : TransactionInfo
    {
        public PackageTransferLogTransactionInfo(Guid documentCirculationGuid)
            : base(documentCirculationGuid)
        {
        }

        internal void Initialize(PackageTransfer[] packageTransfers)
        {
            this.packageTransfers = packageTransfers;
        }

        internal PackageTransfer[] PackageTransfers
        {
            get { return packageTransfers; }
        }

        private PackageTransfer[] packageTransfers;
    }

    /// <summary>
    /// PackageTransferPackageRequestPackageBuilder reads PackageInfo and serializes its PackageId,
    /// so a null PackageInfo makes that dereference throw.
    /// </summary>
    public class PackageTransferPackageRequestTransactionInfo : TransactionInfo
    {
        public PackageTransferPackageRequestTransactionInfo(Guid documentCirculationGuid, PackageInfo packageInfo)
            : base(documentCirculationGuid)
        {
            this.packageInfo = packageInfo;
        }

        internal PackageInfo PackageInfo
        {
            get { return packageInfo; }
        }

        private PackageInfo packageInfo;
    }

    public class MNSReportTransactionInfo : TransactionInfo
    {
        /// <summary>
        /// Created by reflection in PackageStripper.Strip when MNSReportPackageStripper names this
        /// type. The constructor pre-sets signatures to an empty array and both id strings to
        /// empty, so reads before Initialize avoid null for those three. The type, content and
        /// cryptography properties stay null, and DocumentId stays Guid.Empty.
        /// </summary>
        [UsedImplicitly]
        public MNSReportTransactionInfo(Guid documentCirculationId)
            : base(documentCirculationId)
        {
            TypedSignatures = new TypedSignature[0];
            OrganizationInnKppInnfl = string.Empty;
            InspectionId = string.Empty;
        }

        /// <summary>
        /// Converts domain objects to the string ids the other overload stores; a null organization
        /// or inspection becomes an empty string.
        /// </summary>
        internal void Initialize(
            TransactionType transactionType, DocumentType documentType, Guid documentId, byte[] documentContent,
            CryptographyType cryptographyType, TypedSignature[] typedSignatures,
            IOrganization organization, Inspection inspection)
        {
            Initialize(transactionType, documentType, documentId, documentContent, cryptographyType, typedSignatures, GetOrganizationInnKppInnfl(organization), GetSubjectId(inspection));
        }

        /// <summary>
        /// Overwrites every property at once; later calls replace all earlier values.
        /// </summary>
        internal void Initialize(
            TransactionType transactionType, DocumentType documentType, Guid documentId, byte[] documentContent,
            CryptographyType cryptographyType, TypedSignature[] typedSignatures,
            string organizationId, string inspectionId)
        {
            TransactionType = transactionType;
            DocumentType = documentType;
            DocumentId = documentId;
            DocumentContent = documentContent;
            TypedSignatures = typedSignatures;
            CryptographyType = cryptographyType;
            OrganizationInnKppInnfl = organizationId;
            InspectionId = inspectionId;
        }

        internal TransactionType TransactionType { get; private set; }
        internal DocumentType DocumentType { get; private set; }
        internal Guid DocumentId { get; private set; }
        internal byte[] DocumentContent { get; private set; }

        internal TypedSignature[] TypedSignatures { get; private set; }
        internal CryptographyType CryptographyType { get; private set; }
        internal string OrganizationInnKppInnfl { get; private set; }
        internal string InspectionId { get; private set; }

        /// <summary>
        /// Null gives an empty string, and a subject that is an IOrganization throws
        /// ApplicationException, so only non-organization subjects yield their SubjectId.
        /// </summary>
        private static string GetSubjectId([CanBeNull] ISubject subject)
        {
            if (subject == null)
                return string.Empty;
            if (subject is IOrganization)
                throw new ApplicationException("Что-то пошло не так.");
            return subject.SubjectId;
        }

        /// <summary>
        /// Null gives an empty string; otherwise the organization's InnKppInnFl value is returned
        /// unchanged.
        /// </summary>
        private static string GetOrganizationInnKppInnfl([CanBeNull] IOrganization org)
        {
            if (org == null)
                return string.Empty;
            return org.InnKppInnFl;
        }
    }

    /// <summary>
    /// Adds SendTime, which MNSReportConfirmationPackageStripper fills from the document's
    /// transferingDateTime attribute.
    /// </summary>
    internal class MNSReportConfirmationTransactionInfo : MNSReportTransactionInfo
    {
        public MNSReportConfirmationTransactionInfo(Guid documentCirculationId)
            : base(documentCirculationId)
        {
        }

        internal void Initialize(Guid confirmationId, byte[] confirmationContent, DateTime sendTime,
                                 CryptographyType cryptographyType,
                                 string organizationId, string providerId,
                                 params TypedSignature[] typedSignatures)
        {
            // Transaction and document types are fixed to Confirmation, and the inspection id is
            // always set to an empty string; SendTime is assigned after the base call.
            Initialize(MNSReportDC.TransactionTypes.Confirmation, MNSReportDC.DocumentTypes.Confirmation,
                       confirmationId, confirmationContent,
                       cryptographyType,
                       typedSignatures,
                       organizationId, string.Empty);
            SendTime = sendTime;
        }

        internal DateTime SendTime { get; private set; }
    }

    internal class MNSReportReportTransactionInfo : MNSReportTransactionInfo
    {
        public MNSReportReportTransactionInfo(Guid documentCirculationId)
            : base(documentCirculationId)
        {
        }

        /// <summary>
        /// The document type is always the Report document type of DCTypes.Report, while the id and
        /// content come from the report, which must be non-null. Organization and inspection go
        /// through the converting overload, so an inspection that is an IOrganization throws.
        /// </summary>
        internal void Initialize(TransactionType transactionType, IReport report, object unknownReportDescription,
                                 CryptographyType cryptographyType,
                                 IOrganization organization, Inspection inspection,
                                 params TypedSignature[] typedSignatures)
        {
            var documentTypes = DCTypes.Report.DocumentTypes;
            Initialize(transactionType, documentTypes.Report, report.Id, report.GetContent(), cryptographyType, typedSignatures, organization, inspection);
            // Stored as given, with no conversion or check.
            UnknownReportDescription = unknownReportDescription;
        }

        internal object UnknownReportDescription { get; private set; }
    }

    /// <summary>
    /// Pairs a signature type with its raw bytes, held by reference without copying.
    /// </summary>
    internal class TypedSignature
    {
        private readonly SignatureType signatureType;
        private readonly byte[]        signatureContent;

        internal TypedSignature(SignatureType signatureType, byte[] signatureContent)
        {
            this.signatureType = signatureType;
            this.signatureContent = signatureContent;
        }

        /// <summary>
        /// Maps the package signature's Role name to a SignatureType through
        /// SignatureTypes.GetSignatureType and keeps its content bytes.
        /// </summary>
        internal TypedSignature(PackageSignature packageSignature)
            : this(SignatureTypes.GetSignatureType(packageSignature.Role),
                   packageSignature.ContentBytes)
        {
        }

        /// <summary>
        /// Builds a PackageSignature back from the stored bytes and the signature type's Name.
        /// </summary>
        internal PackageSignature AsPackageSignature()
        {
            return new PackageSignature(signatureContent, signatureType.Name);
        }

        internal SignatureType SignatureType
        {
            get { return signatureType; }
        }

        internal byte[] SignatureContent
        {
            get { return signatureContent; }
        }
    }
}
