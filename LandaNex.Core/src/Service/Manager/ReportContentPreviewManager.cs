/*
 * Builds, stores, looks up and deletes report content previews through the hibernate service.
 * SaveOrUpdate has the preview creator build a preview from a document and persists it. Find and
 * Remove work by id, and Remove reuses Find, so an unknown id is ignored.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ReportContentPreviewManager : IReportContentPreviewManager
    {
        private readonly IReportContentPreviewCreator previewCreator;
        private readonly INHibernateService hibernateService;

        public ReportContentPreviewManager([NotNull] IReportContentPreviewCreator previewCreator, [NotNull] INHibernateService hibernateService)
        {
            if (previewCreator == null)
                throw new ArgumentNullException(nameof(previewCreator));
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            this.previewCreator = previewCreator;
            this.hibernateService = hibernateService;
        }

        public IReportContentPreview SaveOrUpdate(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // The preview is saved and also returned, so the caller holds the same instance that
            // was persisted.
            IReportContentPreview reportContentPreview = previewCreator.Create(document);
            hibernateService.SaveOrUpdate(reportContentPreview);
            return reportContentPreview;
        }

        public IReportContentPreview Find(Guid id)
        {
            // The lookup uses the concrete ReportContentPreview type from the MNSReport data
            // namespace, not the interface.
            return hibernateService.Find<Data.MNSReport.ReportContentPreview>(id);
        }

        public void Remove(Guid id)
        {
            IReportContentPreview reportContentPreview = Find(id);
            if (reportContentPreview != null)
                hibernateService.Remove(reportContentPreview);
        }
    }
}
