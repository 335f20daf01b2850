/*
 * Runs a document's XSLT after collecting the data, stylesheet and parameters from the document's
 * info. When the inspection detector flags the document, it first tries the transformation on
 * content passed through the encoding patcher. A null result from that attempt falls back to the
 * unpatched data with the same stylesheet and parameters.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Encodings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public class DocumentXsltTransformer : IDocumentXsltTransformer
    {
        public DocumentXsltTransformer([NotNull] IInspectionXmlDocumentPatchingDetector inspectionXmlDocumentPatchingDetector,
                                       [NotNull] IXmlContentEncodingPatcher xmlContentEncodingPatcher,
                                       [NotNull] IXslTransformer xslTransformer)
        {
            this.inspectionXmlDocumentPatchingDetector = inspectionXmlDocumentPatchingDetector ?? throw new ArgumentNullException(nameof(inspectionXmlDocumentPatchingDetector));
            this.xmlContentEncodingPatcher = xmlContentEncodingPatcher ?? throw new ArgumentNullException(nameof(xmlContentEncodingPatcher));
            this.xslTransformer = xslTransformer ?? throw new ArgumentNullException(nameof(xslTransformer));
        }

        /// <summary>
        /// Null arguments throw ArgumentNullException; exceptions from the info, patcher or
        /// transformer propagate to the caller, and DocumentXsltSmartTransformer catches and logs
        /// them.
        /// </summary>
        public string Transform(IDocument document, IDocumentXsltInfo documentXsltInfo)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            if (documentXsltInfo == null)
                throw new ArgumentNullException(nameof(documentXsltInfo));

            // All three inputs are obtained once, before either attempt, so the fallback reuses
            // them instead of asking the info again.
            var documentData = documentXsltInfo.GetData(document);
            var documentXslt = documentXsltInfo.GetXslt(document);
            var documentXsltParams = documentXsltInfo.ExtractXsltTransformationParams(document);

            // Patching is attempted only for documents the detector flags; all others go straight
            // to the original content.
            if (inspectionXmlDocumentPatchingDetector.MustBePatched(document))
            {
                logger.Debug($"Try perform xslt transformation on patched content for document with id '{document.Id}'");
                var translationAppliedToPatchedContent = xslTransformer.TryTransform(xmlContentEncodingPatcher.Patch(documentData), documentXslt, documentXsltParams);
                // Only null counts as failure here; an empty string from the patched attempt is
                // returned as is.
                if (translationAppliedToPatchedContent != null)
                    return translationAppliedToPatchedContent;
            }

            logger.Debug($"Try perform xslt transformation on original content for document with id '{document.Id}'");
            return xslTransformer.TryTransform(documentData, documentXslt, documentXsltParams);
        }

        private static readonly ILog logger = LogManager.GetLogger("Core");
        private readonly IInspectionXmlDocumentPatchingDetector inspectionXmlDocumentPatchingDetector;
        private readonly IXmlContentEncodingPatcher xmlContentEncodingPatcher;
        private readonly IXslTransformer xslTransformer;
    }
}
