/*
 * Base class for handlers of incoming report circulation transactions. Each subclass says through
 * IsMatched whether it takes a transaction and stores its document through ReceiveInternal.
 * Receive wraps that with shared steps: updating the account when the organization is unknown,
 * re-reading the circulation, setting its cryptography type, verifying and importing signatures,
 * then a PostAction hook. Init must run first, since it sets every manager these steps use.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    /// <summary>
    /// ReceiveInternal must return a document whose DC is an MNSReportDC, because signature import
    /// casts to it.
    /// </summary>
    internal abstract class TransactionReceiver
    {
        public abstract bool IsMatched(MNSReportTransactionInfo transactionInfo);

        protected abstract IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo);

        /// <summary>
        /// The properties have private setters, so this is the only place they are set; before it
        /// runs they are all null.
        /// </summary>
        public void Init(
            IMNSReportManager mnsReportManager,
            IAccountValidator accountValidator,
            IOrganizationsManager organizationsManager,
            ICryptServiceOld cryptService,
            IAccount anAccount,
            IJobQueueEditor jobQueueEditor,
            ICertificateManager certificateManager,
            ISignaturesManager signaturesManager
            )
        {
            MNSReportManager = mnsReportManager;
            AccountValidator = accountValidator;
            OrganizationsManager = organizationsManager;
            CryptService = cryptService;
            CertificateManager = certificateManager;
            Account = anAccount;
            JobQueueEditor = jobQueueEditor;
            SignaturesManager = signaturesManager;
        }

        public MNSReportDC Receive(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            // When no organization matches the transaction's identifier, the account is updated
            // before the handler runs; the lookup is not repeated here.
            if (FindOrganization(transactionInfo) == null)
                AccountValidator.Update(Account);
            var document = ReceiveInternal(transactionInfo, packageInfo);
            // Looked up after ReceiveInternal so that a circulation just created by the report
            // handler is found. A null result skips the cryptography assignment and is returned as
            // is.
            var mnsReportDC = FindDC(transactionInfo);
            if (mnsReportDC != null)
                MNSReportManager.AssignCryptographyType(mnsReportDC, transactionInfo.CryptographyType);
            // Runs after the cryptography type is assigned, because import reads that type from
            // the document's circulation to choose the crypt.
            ImportSignatures(document, transactionInfo.TypedSignatures);
            PostAction(transactionInfo);
            return mnsReportDC;
        }

        [CanBeNull]
        protected Organization FindOrganization(MNSReportTransactionInfo transactionInfo)
        {
            return OrganizationsManager.FindOrganizationByInnKppInnFl(transactionInfo.OrganizationInnKppInnfl);
        }

        [CanBeNull]
        protected MNSReportDC FindDC(MNSReportTransactionInfo transactionInfo)
        {
            Guid documentCirculationId = transactionInfo.DocumentCirculationId;
            return MNSReportManager.Find(documentCirculationId);
        }

        /// <summary>
        /// For handlers that need an existing circulation; unlike FindDC, it is marked never to
        /// return null.
        /// </summary>
        [NotNull]
        protected MNSReportDC GetDC(MNSReportTransactionInfo transactionInfo)
        {
            var documentCirculationId = transactionInfo.DocumentCirculationId;
            return MNSReportManager.Get(documentCirculationId);
        }

        protected static IDocumentProxy CreateDocumentProxy(MNSReportTransactionInfo transactionInfo)
        {
            return DocumentProxyFactory.Create(transactionInfo.DocumentId, transactionInfo.DocumentContent);
        }

        protected virtual void PostAction(MNSReportTransactionInfo transactionInfo)
        {
        }

        protected IAccount Account { get; private set; }
        protected ICryptServiceOld CryptService { get; private set; }
        protected IJobQueueEditor JobQueueEditor { get; private set; }
        protected IMNSReportManager MNSReportManager { get; private set; }
        protected IAccountValidator AccountValidator { get; private set; }
        protected IOrganizationsManager OrganizationsManager { get; private set; }
        protected ICertificateManager CertificateManager { get; private set; }
        protected ISignaturesManager SignaturesManager { get; private set; }

        /// <summary>
        /// An inspection already on the circulation is never replaced.
        /// </summary>
        protected void CreateInspectionIFNeeded(MNSReportDC mnsReportDC, MNSReportTransactionInfo transactionInfo)
        {
            if (mnsReportDC.Inspection == null)
            {
                var inspectionId = transactionInfo.InspectionId;
                MNSReportManager.AssignInspection(mnsReportDC, inspectionId);
            }
        }

        /// <summary>
        /// Each signature is verified against the full document content and yields its signers'
        /// certificates. The type check comes after verification, so an unknown type throws
        /// mid-loop and leaves the earlier signatures imported. An empty sequence imports nothing.
        /// </summary>
        private void ImportSignatures(IDocument document, IEnumerable<TypedSignature> typedSignatures)
        {
            foreach (var typedSignature in typedSignatures)
            {
                var signatureContent = typedSignature.SignatureContent;
                var signatureType = typedSignature.SignatureType;
                var cryptographyType = CryptographyTypes.GetCryptographyType(((MNSReportDC)document.DC).CryptographyType);
                var documentContent = document.GetContent();
                var x509Certificates = CryptService.CreateCrypt(cryptographyType).VerifySignatures(documentContent, signatureContent);
                CheckSignatureType(signatureType);
                AddSubjectSignatures(document, signatureType, signatureContent, x509Certificates);
            }
        }

        /// <summary>
        /// Skips any signer whose certificate already signs some circulation document under a
        /// different signature type. Example: certificate C signed the report as Organization; an
        /// incoming Inspection signature by C is skipped, while another Organization signature by C
        /// is added, with duplicates left to AddSignatureIfNotExists.
        /// </summary>
        private void AddSubjectSignatures(IDocument document, SignatureType signatureType, byte[] signatureData, IEnumerable<Certificate> x509Certificates)
        {
            var priorCertificates = GetRemainingCertificates((MNSReportDC)document.DC, signatureType);
            foreach (var x509Certificate in x509Certificates)
            {
                // This lookup only serves the prior-certificate test; the record passed to the
                // signature comes from AddCertificateIfNotExists.
                var certificateDC = CertificateManager.FindCertificateBySerialNumber(x509Certificate.SerialNumber);
                if (Array.IndexOf(priorCertificates, certificateDC) == -1)
                {
                    certificateDC = CertificateManager.AddCertificateIfNotExists(x509Certificate, false);
                    SignaturesManager.AddSignatureIfNotExists(document, certificateDC, signatureType, signatureData);
                }
            }
        }

        [CanBeNull]
        private static void CheckSignatureType(SignatureType signatureType)
        {
            // Only Inspection, Organization and Provider are accepted; anything else throws with
            // the type's name.
            if (signatureType.Equals(SignatureTypes.Inspection)
                || signatureType.Equals(SignatureTypes.Organization)
                || signatureType.Equals(SignatureTypes.Provider))
                return;
            throw new Exception("Неизвестный тип подписи: " + signatureType.Name);
        }

        /// <summary>
        /// Gathers the certificates of signatures of every other type on the report, provider
        /// protocol, confirmation and all protocols, skipping documents that are absent and
        /// certificates already gathered.
        /// </summary>
        private static ICertificate[] GetRemainingCertificates(IMNSReportDC mnsReportDC, SignatureType signatureType)
        {
            var certificateList = new List<ICertificate>();
            var report = mnsReportDC.Report;
            if (report != null)
                AddRemainingCertificates(certificateList, signatureType, report);
            var providerProtocol = mnsReportDC.ProviderProtocol;
            if (providerProtocol != null)
                AddRemainingCertificates(certificateList, signatureType, providerProtocol);
            var confirmation = mnsReportDC.Confirmation;
            if (confirmation != null)
                AddRemainingCertificates(certificateList, signatureType, confirmation);
            AddRemainingCertificates(certificateList, signatureType, mnsReportDC.GetProtocols().ToArray());
            return certificateList.ToArray();
        }

        private static void AddRemainingCertificates(ICollection<ICertificate> certificateList, SignatureType signatureType, params IDocument[] documents)
        {
            // Requires each document to be a concrete Document, since its Signatures list is read
            // through the cast.
            foreach (var document in documents)
                foreach (var signature in ((Document)document).Signatures)
                    if (signature.SignatureTypeObsolete != signatureType && !certificateList.Contains(signature.Certificate))
                        certificateList.Add(signature.Certificate);
        }
    }
}
