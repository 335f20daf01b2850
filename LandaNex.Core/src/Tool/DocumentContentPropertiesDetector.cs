/*
 * Answers two questions about document content: whether it is stored as a blob, and whether its
 * size fits the displayable limit from settings. Both reject null content with
 * ArgumentNullException.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool {
    public class DocumentContentPropertiesDetector : IDocumentContentPropertiesDetector {
        public DocumentContentPropertiesDetector([NotNull] IKELiteCoreSettings settings) {
            if(settings == null) {
                throw new ArgumentNullException("settings");
            }
            this.settings = settings;
        }

        public bool HasBlobLocation(IDocumentContent documentContent) {
            if(documentContent == null) {
                throw new ArgumentNullException("documentContent");
            }
            return documentContent.Location == DocumentContentLocation.Blob;
        }

        public bool HasDisplayableSize(IDocumentContent documentContent) {
            if(documentContent == null) {
                throw new ArgumentNullException("documentContent");
            }
            // The limit is inclusive: with a limit of 1000, a size of exactly 1000 is displayable.
            return documentContent.GetData().Size <= settings.MaximumDisplayableSize;
        }

        private readonly IKELiteCoreSettings settings;
    }
}
