/*
 * Returns a document's stored content preview, creating it on demand. Inside one session
 * container, it first looks for an existing preview by document id. Only if none exists does it
 * ask the detector whether the document qualifies, and then it saves a new preview through the
 * manager. It returns null when no preview exists and the document does not qualify.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview
{
    public class ReportContentPreviewProvider : IReportContentPreviewProvider
    {
        public ReportContentPreviewProvider(
            [NotNull] IReportContentPreviewDetector previewDetector,
            [NotNull] ISessionContainerFactory containerFactory)
        {
            if (previewDetector == null)
                throw new ArgumentNullException(nameof(previewDetector));
            if (containerFactory == null)
                throw new ArgumentNullException(nameof(containerFactory));

            this.previewDetector = previewDetector;
            this.containerFactory = containerFactory;
        }

        public IReportContentPreview GetOrDefault(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));

            // The container and the manager taken from it live only for this call. The using block
            // disposes the container on every return path.
            using (var sessionContainer = containerFactory.GetSessionCommitedContainer())
            {
                var manager = sessionContainer.Get<IReportContentPreviewManager>();
                var reportContentPreview = manager.Find(document.Id);
                // An existing preview is returned even if the document would no longer pass the
                // detector, because the lookup comes before the check.
                if (reportContentPreview != null)
                    return reportContentPreview;
                if (!previewDetector.CanHaveReportContentPreview(document))
                    return null;
                // Only documents that passed the detector reach here. The saved preview is what is
                // returned.
                return manager.SaveOrUpdate(document);
            }
        }

        private readonly IReportContentPreviewDetector previewDetector;
        private readonly ISessionContainerFactory containerFactory;
    }
}
