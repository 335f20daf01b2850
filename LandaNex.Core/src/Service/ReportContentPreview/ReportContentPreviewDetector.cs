/*
 * Decides whether a document qualifies for a content preview. It reads the document's content and
 * asks the injected properties detector about the blob location and the size.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.ReportContentPreview
{
    public class ReportContentPreviewDetector: IReportContentPreviewDetector
    {
        public ReportContentPreviewDetector([NotNull] IDocumentContentPropertiesDetector propertiesDetector)
        {
            if (propertiesDetector == null)
                throw new ArgumentNullException("propertiesDetector");
            this.propertiesDetector = propertiesDetector;
        }

        public bool CanHaveReportContentPreview(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            var content = document.GetDocumentContent();
            // All four conditions must hold. Because && short-circuits, the properties detector is
            // consulted only for content that is available and non-empty.
            return content.IsAvailable && content.HasContent && propertiesDetector.HasBlobLocation(content) &&
                   propertiesDetector.HasDisplayableSize(content);
        }

        private readonly IDocumentContentPropertiesDetector propertiesDetector;
    }
}
