/*
 * Creates and maintains FNS report document circulations for any type that is both an IDC and an
 * IFnsReportDC; subclasses only supply an empty instance. CreateNewInternal checks the package
 * size and parses the report. It rejects non-FNS documents, attachment-only forms, bad file names
 * and denied forms. It then calls Create to save the circulation with its report and hash, adds
 * the attachments, picks an organization from a matching account, stores the report file name and
 * assigns inspections. Any failure on that path removes the circulation's document contents and
 * rethrows. Content updates refresh the report hash and drop the stored preview.
 */
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// TDC must satisfy both interfaces, so one object can be saved as a circulation and can also
    /// be asked for its report.
    /// </summary>
    public abstract class FnsReportManager<TDC>
        : FnsManagerBase<TDC>, IFnsReportManager<TDC> where TDC : TelnoVik.GARLENOR.LandaNex.Core.Data.IDC, TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFnsReportConstraintsChecker                                               constraintsChecker;
        
        private readonly INdsAttachmentsFileNameChecker                                             ndsAttachmentsFileNameChecker;
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport.IFnsReportMriCodeExistanceChecker mriCodeExistanceChecker;
        private readonly IReportContentPreviewManager                                               reportContentPreviewManager;
        private readonly TelnoVik.GARLENOR.LandaNex.Tools.Classification.IFormsClassification formsClassification;

        /// <summary>
        /// Must return a new, unsaved instance with the given id and creation time. Create saves it
        /// before any document is attached, and uses the result without a null check.
        /// </summary>
        [NotNull]
        protected abstract TDC CreateEmpty(System.Guid guid, System.DateTime dateTime);

        /// <summary>
        /// The base class receives seven of these dependencies. The other six are used only in this
        /// class and are kept in fields.
        /// </summary>
        protected FnsReportManager(
            TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService hibernateService,
            ISubjectManager                                         subjectManager,
            IAccountManager                                         accountManager,
            IDocumentContentHashManager                             documentContentHashManager,
            IFnsDocumentFilenameManager                             fnsDocumentFilenameManager,
            TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter,
            IDocumentContentManager                                 documentContentManager,
            IFnsReportConstraintsChecker                            constraintsChecker,
            INdsAttachmentsFileNameChecker                          ndsAttachmentsFileNameChecker,
            TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport.IFnsReportMriCodeExistanceChecker mriCodeExistanceChecker,
            IDCOrganizationAssigningLogger logger,
            IReportContentPreviewManager reportContentPreviewManager,
            TelnoVik.GARLENOR.LandaNex.Tools.Classification.IFormsClassification formsClassification)
            : base(hibernateService, subjectManager, accountManager, documentContentHashManager, fnsDocumentFilenameManager, documentContentManager, logger)
        {
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.constraintsChecker = constraintsChecker;
            this.ndsAttachmentsFileNameChecker = ndsAttachmentsFileNameChecker;
            this.mriCodeExistanceChecker = mriCodeExistanceChecker;
            this.reportContentPreviewManager = reportContentPreviewManager;
            this.formsClassification = formsClassification;
        }

        /// <inheritdoc cref="IFnsManager.AssignInspectionsFromConfirmation"/>
        public override void AssignInspectionsFromConfirmation(TelnoVik.GARLENOR.LandaNex.Core.Data.IFnsDC dc, string inspectionCode)
        {
            // A circulation that is not an IFnsReportDC fails this cast with InvalidCastException.
            // The report's IdPol is what the shared assignment logic receives along with the
            // inspection code.
            var       idPol     = ((TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC)dc).GetReport().IdPol;
            AssignInspectionsFromConfirmationInternal(dc, idPol, inspectionCode);
        }

        /// <inheritdoc cref="IFnsReportManager{TDC}.Create"/>
        public TDC Create([NotNull]System.Guid dcId, [NotNull]TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentProxy reportProxy, System.DateTime creationTime)
        {
            // The empty circulation is saved first, and the Report built next takes dc in its
            // constructor.
            var dc = CreateEmpty(dcId, creationTime);
            hibernateService.Save(dc);

            // AddDocument supplies the stored content to the factory. The Report is built around
            // that content with the same creationTime and the injected formats getter.
            AddDocument(reportProxy, content => new TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.Report(dc, content, creationTime, formatsDocumentGetter));
            // The hash is taken from dc.GetReport(), so it covers the report that was just added.
            DocumentContentHashManager.SaveHash(dc.GetReport());
            // The circulation is written a second time, now that it carries the report.
            hibernateService.SaveOrUpdate(dc);
            return dc;
        }

        [System.Obsolete("For FNS 705 only")]
        public TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ProviderProtocol AddProviderProtocol([NotNull]TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC dc, [NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentProxy documentProxy, System.DateTime creationTime)
        {
            // Attaches a provider protocol to an existing circulation through the same AddDocument
            // factory pattern. Neither the circulation nor a hash is saved here.
            return AddDocument(documentProxy, content => new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ProviderProtocol(dc, content, creationTime));
        }

        /// <inheritdoc cref="IDCManager{TDC}.UpdateDocumentContent"/>
        public override void UpdateDocumentContent(TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document, TelnoVik.GARLENOR.LandaNex.Core.Data.IDocumentProxy documentProxy, TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter1)
        {
            // The base call writes the new content first, because the hash and preview steps after
            // it work on that content.
            base.UpdateDocumentContent(document, documentProxy, formatsDocumentGetter);

            // Only reports whose content lives in blob storage get a new hash; see
            // UpdateDocumentContentHash.
            UpdateDocumentContentHash(document);

            // The cached preview is removed by document id, so a preview made from the old content
            // is not kept.
            RemovePreviousReportPreview(document);
        }

        /// <inheritdoc cref="IFns534ReportManager.ChangeStatus"/>
        public void ChangeStatus(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC dc, TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDCStatus status)
        {
            // The enum goes into the generic status as its integer value first. Then the typed
            // Fns534Status is set, and Update persists both.
            UpdateDCStatus(dc, (int)status);

            dc.Fns534Status = status;

            Update(dc);
        }

        /// <inheritdoc cref="IFns534ReportManager.SaveFileName(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport,string)" />
        public void SaveFileName(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport report, string fileName)
        {
            report.SetFileName(fileName);
            // Persists the report entity itself, not its circulation.
            hibernateService.SaveOrUpdate(report);
        }

        /// <inheritdoc cref="IFns534ReportManager.SaveFileName(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport)" />
        public TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexFnsDocument SaveFileName(TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport report)
        {
            // The cast throws InvalidCastException if the getter returns a document that is not a
            // LandaNexFnsDocument.
            var fnsDocument = (TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexFnsDocument)formatsDocumentGetter.Get(report, true);

            // The MRI code check runs before anything is written, so if it throws, the stored file
            // name stays unchanged.
            mriCodeExistanceChecker.Check(fnsDocument);

            // The saved name comes from the parsed document's additional properties, not from the
            // caller.
            SaveFileName(report, fnsDocument.AdditionalProperties.Filename);

            // The parsed document is returned so CreateNewInternal can reuse it to assign
            // inspections.
            return fnsDocument;
        }

        /// <inheritdoc cref="IFnsReportManager{TDC}.AssignInspections"/>
        public void AssignInspections(TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC dc)
        {
            var report = dc.GetReport();
            // Parses the report and runs the MRI check the same way as SaveFileName, but saves no
            // file name.
            var fnsDocument = (TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexFnsDocument)formatsDocumentGetter.Get(report, true);

            mriCodeExistanceChecker.Check(fnsDocument);

            AssignInspections(dc, fnsDocument);
        }

        protected override TDC CreateNewInternal(System.Guid dcId, [NotNull] TelnoVik.GARLENOR.LandaNex.Core.Utility.FnsDCCreationParams fnsDCCreationParams, System.DateTime creationTime)
        {
            // Declared outside the try block so the catch block can pass it to cleanup. It keeps
            // its default value until Create returns.
            TDC dc = default(TDC);
            try
            {
                // The package size is checked first, before any parsing.
                constraintsChecker.CheckPackageSize(fnsDCCreationParams);

                var document = formatsDocumentGetter.Get(fnsDCCreationParams.Document);
                var fnsDocument = document as TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexFnsDocument;
                if (fnsDocument == null)
                {
                    // A document that parses but is not an FNS document is rejected, and the
                    // exception names its runtime type.
                    throw new WrongTabForReportException(document.GetType());
                }

                // An NDS attachment submitted as the main document is rejected with the
                // report-not-found error.
                if (formsClassification.IsNdsAttachment(fnsDocument)) 
                {
                    throw TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping.AddDocumentErrorException.ReportNotFoundException();
                }

                // Validates the report file name together with every attachment's type and file
                // name in one call, before the circulation exists.
                FnsDocumentFilenameManager.ValidateFilenames(fnsDocument.AdditionalProperties.Filename, fnsDCCreationParams.Attachments.Select(att => new TelnoVik.GARLENOR.LandaNex.Tools.LandaNexTuple<TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.ReportAttachmentType, string>(att.Key, att.Value.FileName)).ToList());

                if(this.formsClassification.IsDeniedFnsForm(fnsDocument))
                {
                    // Denied forms are the last rejection before Create saves anything.
                    throw new WrongFnsReportException();
                }

                // From this point the circulation exists, so a later failure reaches the catch
                // block with a non-default dc.
                dc = Create(dcId, fnsDCCreationParams.Document, creationTime);

                var report = dc.GetReport();

                // The NDS checker examines the attachment file names before any attachment content
                // is stored.
                ndsAttachmentsFileNameChecker.Check(fnsDCCreationParams.Attachments);
                foreach (var attachmentPair in fnsDCCreationParams.Attachments)
                {
                    var attachmentType = attachmentPair.Key;
                    var attachment = attachmentPair.Value;
                    // Each attachment keeps its type key and original file name. Its time is the
                    // current UTC time, not creationTime.
                    AddDocument(attachment, documentContent => new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.ReportAttachmentDocument(dc, documentContent, attachment.FileName, System.DateTime.UtcNow, attachmentType));
                }
                // The account is looked up by the report's INN/KPP pair and its KND code.
                var accountSelectorParams = new TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns.FnsAccountSelectorParams(TelnoVik.GARLENOR.LandaNex.Core.Data.InnKppExtensions.GetInnKpp(report), report.Knd);
                // If no suitable account is found, organization is null, and that null is still
                // assigned and logged.
                var organization = FindSuitableAccountInternal(accountSelectorParams)?.Organization;
                dc.Organization = organization;
                
                // Re-reads the stored report, runs the MRI check and saves its file name. The
                // returned document replaces the earlier parse for inspection assignment.
                fnsDocument = SaveFileName(report);
                AssignInspections(dc, fnsDocument);
                
                // Final save after the organization, file name and inspections are set. The
                // organization is then logged against the circulation id.
                hibernateService.SaveOrUpdate(dc);
                logger.Log(dc.Id, organization);
                return dc;
            }
            catch (System.Exception)
            {
                // Any exception first removes the stored document contents for dc. The exception
                // is then rethrown unchanged, so callers still see the original error.
                RemoveDCDocumentsContents(dc);
                throw;
            }
        }

        /// <inheritdoc cref="FnsManagerBase{TDC}.CreateAccountSelector"/>
        protected override TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns.FnsAccountSelector CreateAccountSelector(IAccountManager accountManager, bool selectActiveAccountsOnly)
        {
            // The selector's source respects selectActiveAccountsOnly, and the third argument is
            // always null here.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns.FnsAccountSelector(new TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.AccountSelectorSource(accountManager, selectActiveAccountsOnly), accountManager, null);
        }

        private void UpdateDocumentContentHash(TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document)
        {
            var documentContent = document.GetDocumentContent();
            // Both conditions must hold. Non-report documents, and reports stored outside blob
            // storage, keep their existing hash.
            if (document is TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.Report && documentContent.Location == TelnoVik.GARLENOR.LandaNex.Tools.DbService.DocumentContentLocation.Blob)
            {
                DocumentContentHashManager.SaveHash(document);
            }
        }

        private void RemovePreviousReportPreview(TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument document)
        {
            reportContentPreviewManager.Remove(document.Id);
        }

        /// <summary>
        /// Shared by CreateNewInternal and the public AssignInspections once the report has been
        /// parsed.
        /// </summary>
        private void AssignInspections([NotNull] TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns.IFnsReportDC dc, TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexFnsDocument fnsDocument)
        {
            var report = dc.GetReport();
            // Combines the report's IdPol, the MRI code taken from the parsed document and the
            // circulation's current account.
            AssignInspectionsInternal(dc, report.IdPol, fnsDocument.MriCode, dc.Account);
        }
    }
}
