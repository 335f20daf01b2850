/*
 * Manages SFR report circulations on top of the generic DCManager: creating them from an uploaded
 * report, setting status, adding provider protocols and binding them to an organization and
 * inspection. Creation first saves an empty circulation and adds the report document to it. It
 * then picks the organization from the report's INN/KPP and registration number and finds that
 * organization's inspection. The binding is saved and logged, and finally the document's file name
 * is corrected. Content updates are accepted only for SFR report documents, whose sections are
 * rebuilt through the section manager.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SfrReportDcManager : DCManager<ISfrReportDC>, ISfrReportDcManager
    {
        public SfrReportDcManager([NotNull] INHibernateService hibernateService, [NotNull] IDocumentContentManager documentContentManager, [NotNull] ISfrSectionManager sfrSectionManager, [NotNull] ISfrOrganizationSelector sfrOrganizationSelector, [NotNull] ISfrInspectionSearcher sfrInspectionSearcher, [NotNull] IDCOrganizationAssigningLogger logger)
            : base(hibernateService, documentContentManager)
        {
            this.sfrSectionManager = sfrSectionManager ?? throw new ArgumentNullException(nameof(sfrSectionManager));
            this.sfrOrganizationSelector = sfrOrganizationSelector ?? throw new ArgumentNullException(nameof(sfrOrganizationSelector));
            this.sfrInspectionSearcher = sfrInspectionSearcher ?? throw new ArgumentNullException(nameof(sfrInspectionSearcher));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public SfrReportDC Create(Guid dcId, DateTime createTime, IDocumentProxy document)
        {
            return CreateInternal(dcId, createTime, document);
        }

        public void SetStatus(ISfrReportDC dc, SfrReportDCStatus status)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            // The base class receives the status as its int value before the entity's own Status
            // is set and saved.
            UpdateDCStatus(dc, (int)status);
            dc.Status = status;
            hibernateService.SaveOrUpdate(dc);
        }

        public override ISfrReportDC SaveEmptyDC(Guid id, DateTime dateTime)
        {
            // Uses Save rather than SaveOrUpdate, treating the circulation as a new entity.
            var sfrReportDC = new SfrReportDC(id, dateTime);
            hibernateService.Save(sfrReportDC);
            return sfrReportDC;
        }

        public IProviderProtocol AddProviderProtocol(ISfrReportDC dc, IDocumentProxy documentProxy, DateTime creationTime)
        {
            return AddDocument<ProviderProtocol>(documentProxy, content => new ProviderProtocol(dc, content, creationTime));
        }

        public void AssignSubjects(ISfrReportDC dc, IOrganization sfrOrganization)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            if (sfrOrganization == null)
                throw new ArgumentNullException(nameof(sfrOrganization));
            // The inspection is looked up for the organization, and the overload below then saves
            // and logs the binding.
            var sfrInspection = sfrInspectionSearcher.FindFor(sfrOrganization);
            AssignSubjects(dc, sfrOrganization, sfrInspection);
        }

        protected override void UpdateDocumentContentInternal(IDocument document, IDocumentContent documentContentNew)
        {
            // Any other document type throws ApplicationException, so this manager updates only
            // SFR report documents.
            var sfrReportDocument = document as ISfrReportDocument ?? throw new ApplicationException("Документ не является отчётом СФР");
            sfrReportDocument.UpdateContent(documentContentNew, sfrSectionManager);
        }

        /// <summary>
        /// This overload does no null checks, so a null organization and inspection clear the
        /// binding; the logger then records that the binding failed.
        /// </summary>
        public void AssignSubjects(ISfrReportDC dc, IOrganization sfrOrganization, SfrInspection SfrInspection)
        {
            dc.Organization = sfrOrganization;
            dc.SfrInspection = SfrInspection;
            hibernateService.SaveOrUpdate(dc);

            logger.Log(dc.Id, sfrOrganization);
        }

        private SfrReportDC CreateInternal(Guid dcId, DateTime createTime, IDocumentProxy document)
        {
            var sfrReportDc = new SfrReportDC(dcId, createTime);
            // The circulation is persisted before the document is added, so the new document
            // refers to a saved circulation.
            hibernateService.SaveOrUpdate(sfrReportDc);

            var sfrReportDocument = AddDocument(document, content => new SfrReportDocument(sfrReportDc, content, sfrSectionManager, createTime));

            // If the report has no registration number, no organization is searched for.
            var organization = sfrReportDocument.SfrRegistrationNumber != null
                ? sfrOrganizationSelector.GetSfrOrganizationFor(sfrReportDocument.GetInnKpp(), sfrReportDocument.SfrRegistrationNumber)
                : null;
            // The inspection is searched only for a found organization; otherwise both subjects
            // are set to null and the log notes the failure.
            AssignSubjects(sfrReportDc, organization, organization != null ? sfrInspectionSearcher.FindFor(organization) : null);

            sfrReportDocument.SetCorrectedFilename();

            return sfrReportDc;
        }

        private readonly ISfrSectionManager sfrSectionManager;
        private readonly ISfrOrganizationSelector sfrOrganizationSelector;
        private readonly ISfrInspectionSearcher sfrInspectionSearcher;
        private readonly IDCOrganizationAssigningLogger logger;
    }
}
