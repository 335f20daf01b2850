/*
 * Top-level entry for turning a document into a displayable result. It finds the XSLT info for the
 * document, runs the transformation, and passes non-blank output to
 * IXsltTransformationResultGetter for shaping by result type. No matching info, a transformation
 * exception or blank output all end in null rather than an exception.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public class DocumentXsltSmartTransformer : IDocumentXsltSmartTransformer
    {
        public DocumentXsltSmartTransformer([NotNull] IDocumentXsltInfoFinder documentXsltInfoFinder,
                                            [NotNull] IDocumentXsltTransformer documentXsltTransformer,
                                            [NotNull] IXsltTransformationResultGetter xsltTransformationResultGetter)
        {
            this.documentXsltInfoFinder = documentXsltInfoFinder ?? throw new ArgumentNullException(nameof(documentXsltInfoFinder));
            this.documentXsltTransformer = documentXsltTransformer ?? throw new ArgumentNullException(nameof(documentXsltTransformer));
            this.xsltTransformationResultGetter = xsltTransformationResultGetter ?? throw new ArgumentNullException(nameof(xsltTransformationResultGetter));
        }

        public XsltTransformationResult Transform(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            var documentXsltInfo = documentXsltInfoFinder.FindFor(document);
            if (documentXsltInfo == null)
                return null;
            var transformedText = TryTransform(document, documentXsltInfo);
            // Blank output is checked here because the result getter throws ArgumentException on
            // null or whitespace text.
            if (string.IsNullOrWhiteSpace(transformedText))
                return null;
            return xsltTransformationResultGetter.Get(documentXsltInfo.XsltTransformationResultType, transformedText);
        }

        /// <summary>
        /// Any exception from the transformer is logged with the document id and turned into null,
        /// which Transform then returns as no result.
        /// </summary>
        private string TryTransform(IDocument document, Service.Xslt.DocumentInformations.Base.IDocumentXsltInfo documentXsltInfo)
        {
            try
            {
                return documentXsltTransformer.Transform(document, documentXsltInfo);
            }
            catch (Exception e)
            {
                logger.Error($"Error while trying to perform xslt transformation for document with id '{document.Id}'", e);
                return null;
            }
        }

        /// <summary>
        /// The logger is named after this class, taken through reflection from the declaring type
        /// of the running initializer.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        private readonly IDocumentXsltInfoFinder documentXsltInfoFinder;
        private readonly IDocumentXsltTransformer documentXsltTransformer;
        private readonly IXsltTransformationResultGetter xsltTransformationResultGetter;
    }
}
