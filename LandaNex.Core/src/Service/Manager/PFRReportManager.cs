/*
 * Builds and updates PFR report document circulations. Create turns bunch documents, each
 * optionally paired with a check protocol, plus file attachments into a persisted PFRReportDC.
 * Bunch contents first become descriptors, which are validated together with the attachments and
 * used to extract one registration number. CreateInternal then looks up the matching PFR
 * organization, stores the circulation, attaches every document, checks the registration number
 * and assigns the organization and its inspection. The other public methods change the status, add
 * a description document, assign subjects and produce the chief's signature, and they save through
 * the shared NHibernate service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.CheckXML;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class PFRReportManager : DCManager<IPFRReportDC>, IPFRReportManager
    {
        private readonly IDocumentSigner documentSigner;
        private readonly ICheckProtocolSaver<PFRReportDC> checkProtocolSaver;
        private readonly IPfrBunchDescriptorFactory pfrBunchDescriptorFactory;
        /// <summary>
        /// Checks the whole set of bunch descriptors against the attachments and throws when they
        /// break its rules; Create calls it once, before anything is saved.
        /// </summary>
        private readonly Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.IPfrBunchesValidator pfrBunchesValidator;
        /// <summary>
        /// Maps the extracted registration number to a PFR organization; its result is
        /// null-checked, and without an organization no subjects are assigned.
        /// </summary>
        private readonly IPfrOrganizationSelector pfrOrganizationSelector;
        private readonly IPfrRegNumberExtractor pfrRegNumberExtractor;
        private readonly IPfrInspectionSearcher pfrInspectionSearcher;
        /// <summary>
        /// Receives the circulation id and the organization after each call of the public
        /// AssignSubjects.
        /// </summary>
        private readonly IDCOrganizationAssigningLogger logger;

        public PFRReportManager
            (
            INHibernateService hibernateService,
            IDocumentSigner documentSigner,
            IDocumentContentManager documentContentManager,
            ICheckProtocolSaver<PFRReportDC> checkProtocolSaver,
            IPfrBunchDescriptorFactory pfrBunchDescriptorFactory,
            Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions.IPfrBunchesValidator pfrBunchesValidator,
            [NotNull] IPfrOrganizationSelector pfrOrganizationSelector,
            [NotNull] IPfrRegNumberExtractor pfrRegNumberExtractor,
            [NotNull] IPfrInspectionSearcher pfrInspectionSearcher,
            IDCOrganizationAssigningLogger logger)
            : base(hibernateService, documentContentManager)
        {
            this.documentSigner = documentSigner;
            this.checkProtocolSaver = checkProtocolSaver;
            this.pfrBunchDescriptorFactory = pfrBunchDescriptorFactory;
            this.pfrBunchesValidator = pfrBunchesValidator;
            // The three lookup services are required and fail fast here; the other dependencies
            // are stored without a null check.
            this.pfrOrganizationSelector = pfrOrganizationSelector ?? throw new ArgumentNullException(nameof(pfrOrganizationSelector));
            this.pfrRegNumberExtractor = pfrRegNumberExtractor ?? throw new ArgumentNullException(nameof(pfrRegNumberExtractor));
            this.pfrInspectionSearcher = pfrInspectionSearcher ?? throw new ArgumentNullException(nameof(pfrInspectionSearcher));
            this.logger = logger;
        }

        public IPFRReportDC Create
            (
            Guid dcId,
            DateTime createTime,
            IEnumerable<LandaNexTuple<IDocumentProxy, IDocumentProxy>> bunchesWithProtocols,
            IEnumerable<IFileDocumentProxy> attachments)
        {
            // An empty bunch sequence is rejected before any descriptor is built or anything is
            // saved.
            if (!bunchesWithProtocols.Any())
            {
                throw new ApplicationException("Невозможно добавить документооборот. Среди документов не указано ни одной пачки ПФР.");
            }
            var bunches = bunchesWithProtocols.Select(tuple => tuple.Item1);
            var bunchDescriptors = GetPfrBunchDescriptors(bunches);
            // The attachments are materialized once, so the validator and CreateInternal see the
            // same list.
            var filesDocumentProxies = attachments.ToArray();
            ValidateBunches(bunchDescriptors, filesDocumentProxies);
            // The extracted registration number may be null; CreateInternal then skips the
            // organization lookup and leaves the circulation without subjects.
            return CreateInternal(dcId, createTime, bunchesWithProtocols, filesDocumentProxies, pfrRegNumberExtractor.ExtractFrom(bunchDescriptors));
        }

        public void SetStatus(IPFRReportDC dc, PFRReportDCStatus status)
        {
            // The base class receives the status as its integer value, and the enum property is
            // set as well before the circulation is saved.
            UpdateDCStatus(dc, (int)status);
            dc.StatusEnum = status;
            hibernateService.SaveOrUpdate(dc);
        }

        public PFRReportDescriptionDocument AddDescriptionDocument(IPFRReportDC dc, IDocumentProxy documentProxy, DateTime creationTime)
        {
            // The base AddDocument passes the stored content to the lambda, which wraps it as a
            // description document of this circulation.
            return AddDocument(documentProxy, content => new PFRReportDescriptionDocument(dc, content, creationTime));
        }

        public void AssignSubjects(IPFRReportDC dc, IPFROrganization pfrOrganization, PFRInspection pfrInspection)
        {
            dc.PfrOrganization = pfrOrganization;
            dc.PfrInspection = pfrInspection;
            hibernateService.SaveOrUpdate(dc);
            // Logging comes after the save, so each assignment made through this overload is
            // recorded against the circulation id.
            logger.Log(dc.Id, pfrOrganization);
        }

        public ISignature Sign(IDocument document, IPFROrganization organization, SignatureTypeObsolete signatureType)
        {
            // Only the chief signature type is accepted; any other type throws, with the type's
            // string form as the message.
            if (signatureType != PFRFormat4Constants.SignatureTypes.Chief)
            {
                throw new Exception(signatureType.ToString());
            }
            // An existing signature of the same type on the document is reused, so signing an
            // already signed document produces no new signature.
            var signature = document.FindSignature(SignatureTypes.GetSignatureType(signatureType.Name));
            if (signature == null)
            {
                // Only when no such signature exists is the organization's chief certificate used
                // to make a CryptoApi signature.
                var certificate = organization.GetChiefX509Certificate();
                signature = documentSigner.GetSignatureForDocument(LandaNexCryptographyType.CryptoApi, document, certificate, signatureType);
            }
            return signature;
        }

        public override IPFRReportDC SaveEmptyDC(Guid id, DateTime dateTime)
        {
            var dc = new PFRReportDC(id, dateTime);
            hibernateService.Save(dc);
            return dc;
        }

        /// <summary>
        /// Persists the circulation and its documents; the registration-number check runs only
        /// after all documents are attached.
        /// </summary>
        private IPFRReportDC CreateInternal
            (
            Guid dcId,
            DateTime createTime,
            IEnumerable<LandaNexTuple<IDocumentProxy, IDocumentProxy>> bunchesWithProtocols,
            [NotNull] IEnumerable<IFileDocumentProxy> attachments,
            [CanBeNull] string addedBunchesRegNumber)
        {
            // A null registration number gives a null organization and therefore a null UPFR code
            // for every bunch.
            var pfrOrganization = addedBunchesRegNumber != null ? pfrOrganizationSelector.FindPfrOrganizationFor(addedBunchesRegNumber) : null;
            var upfrCode = pfrOrganization?.UpfrCode;
            var pfrReportDC = new PFRReportDC(dcId, createTime);
            // The circulation is saved before any document is added to it.
            hibernateService.SaveOrUpdate(pfrReportDC);
            foreach (var bunchWithProtocol in bunchesWithProtocols)
            {
                var bunchProxy = bunchWithProtocol.Item1;
                var protocolProxy = bunchWithProtocol.Item2;
                // Every bunch is stored with the UPFR code of the organization that was found, or
                // with null when none was found.
                var bunch = AddDocument(bunchProxy, content => new PFRBunchDocument(pfrReportDC, content, createTime, upfrCode));
                // A null second item means the bunch came without a check protocol, so only the
                // bunch itself is stored.
                if (protocolProxy != null)
                {
                    var protocolContent = protocolProxy.Content;
                    var parser = new CheckXMLProtocolParser(protocolContent);
                    // The parsed errors and warnings of the protocol are saved as a "checkXml"
                    // check protocol linked to the circulation and to the bunch just added.
                    checkProtocolSaver.CreateAndSaveCheckProtocol(pfrReportDC, bunch, "checkXml", protocolContent, parser.Errors, parser.Warnings, null, null);
                }
            }
            foreach (var attachmentProxy in attachments)
            {
                var fileDocumentProxy = attachmentProxy;
                // The file name is read from the proxy captured for this iteration and stored on
                // the attachment document.
                AddDocument(attachmentProxy, content => new PFRAttachmentDocument(pfrReportDC, content, fileDocumentProxy.FileName, createTime));
            }
            // The circulation's registration number, as it stands after all documents are
            // attached, must equal the one extracted in Create; a mismatch throws even though the
            // circulation was already saved above.
            if (pfrReportDC.PfrRegistrationNumber != addedBunchesRegNumber)
            {
                throw new ApplicationException("Ошибка при вычислении рег.номера документооборота ПФР");
            }
            if (pfrOrganization != null)
            {
                // The private overload looks up the inspection for the organization and delegates
                // to the public AssignSubjects, which saves and logs.
                AssignSubjects(pfrReportDC, pfrOrganization);
            }
            return pfrReportDC;
        }

        private IList<IPfrBunchDescriptor> GetPfrBunchDescriptors(IEnumerable<IDocumentProxy> bunches)
        {
            // Builds one descriptor per bunch from the bunch content, in input order.
            return bunches.Select(proxy => pfrBunchDescriptorFactory.Create(proxy.Content)).ToList();
        }

        private void ValidateBunches(IList<IPfrBunchDescriptor> bunchDescriptors, IList<IFileDocumentProxy> attachments)
        {
            pfrBunchesValidator.CheckAndThrowOnError(bunchDescriptors, attachments);
        }

        private IPFRReportDC AddEmptyBunch(PFRReportDC pfrReportDC, DateTime createTime)
        {
            var emptyBunchProxy = DocumentProxyFactory.Create();
            AddDocument(emptyBunchProxy, content => new PFRBunchDocument(pfrReportDC, content, createTime));
            return pfrReportDC;
        }

        private void AssignSubjects(PFRReportDC dc, IPFROrganization pfrOrganization)
        {
            var pfrInspection = pfrInspectionSearcher.FindFor(pfrOrganization);
            AssignSubjects(dc, pfrOrganization, pfrInspection);
        }
    }
}
