/*
 * Binds the generic FNS report manager to the 534 document circulation type. It passes every
 * dependency straight to the base class and supplies the concrete Fns534ReportDC construction that
 * the base needs. There are two creation paths. SaveEmptyDC builds the circulation and persists it
 * at once. CreateEmpty only builds it, and the base class's Create saves it before attaching the
 * report.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <inheritdoc cref="IFns534ReportManager"/>
    public class Fns534ReportManager : FnsReportManager<TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.IFns534ReportDC>, IFns534ReportManager
    {
        /// <inheritdoc cref="IFns534ReportManager"/>
        public Fns534ReportManager(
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
            IDCOrganizationAssigningLogger                          logger,
            IReportContentPreviewManager                            reportContentPreviewManager,
            TelnoVik.GARLENOR.LandaNex.Tools.Classification.IFormsClassification formsClassification)
            : base(hibernateService, subjectManager, accountManager, documentContentHashManager, fnsDocumentFilenameManager, formatsDocumentGetter, documentContentManager, constraintsChecker, ndsAttachmentsFileNameChecker, mriCodeExistanceChecker, logger, reportContentPreviewManager, formsClassification)
        {
        }

        /// <inheritdoc cref="IFns534ReportManager.SaveEmptyDC"/>
        public override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.IFns534ReportDC SaveEmptyDC(System.Guid id, System.DateTime dateTime)
        {
            // The id and dateTime go unchanged into the new circulation, so the caller chooses its
            // identity and creation time.
            var fns534ReportDC = new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDC(id, dateTime);
            // Persisted immediately with no report document attached. The base Create flow
            // differs: it also adds the report and its content hash after the first save.
            hibernateService.Save(fns534ReportDC);
            return fns534ReportDC;
        }

        /// <inheritdoc cref="FnsReportManager{TDC}.CreateEmpty"/>
        protected override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.IFns534ReportDC CreateEmpty(System.Guid id, System.DateTime dateTime)
        {
            // Returns an unsaved instance. FnsReportManager.Create saves it, attaches the report,
            // stores the report hash and then calls SaveOrUpdate.
            return new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.Fns534ReportDC(id, dateTime);
        }
    }
}
