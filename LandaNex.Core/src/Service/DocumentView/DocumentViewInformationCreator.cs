/*
 * Chooses how a document is shown and packs the display text, content type and raw content into a
 * DocumentViewInformation. CreateFor tries sources in order: a technological printed form, then an
 * XSLT transformation, then the document's own content formatted as XML. When the content is too
 * large to display, it falls back to a fixed message instead. The first source that yields a
 * result wins, and each branch returns content data along with the text.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Html;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DocumentView
{
    /// <summary>
    /// Immutable result of CreateFor. The constructor throws when the display text or the content
    /// is null.
    /// </summary>
    public class DocumentViewInformation
    {
        public DocumentViewInformation(ContentType contentType, [NotNull] string displayText, [NotNull] Tools.Data.IDataWithSize content)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
            DisplayText = displayText ?? throw new ArgumentNullException(nameof(displayText));
            ContentType = contentType;
        }

        public ContentType ContentType { get; }

        public Tools.Data.IDataWithSize Content { get; }

        public string DisplayText { get; }
    }

    public class DocumentViewInformationCreator : IDocumentViewInformationCreator
    {
        public DocumentViewInformationCreator(
            [NotNull] IDocumentXsltSmartTransformer documentXsltTransformer,
            [NotNull] IHtmlTextGetter htmlTextGetter,
            [NotNull] ITechnologicalDocumentPrintedFormProvider technologicalDocumentPrintedFormProvider,
            [NotNull] IXsltTransformationResultHelper xsltTransformationResultHelper,
            [NotNull] IDocumentTextGetter documentTextGetter,
            [NotNull] IDocumentContentPropertiesDetector documentContentPropertiesDetector)
        {
            this.documentXsltTransformer = documentXsltTransformer ?? throw new ArgumentNullException(nameof(documentXsltTransformer));
            this.htmlTextGetter = htmlTextGetter ?? throw new ArgumentNullException(nameof(htmlTextGetter));
            this.technologicalDocumentPrintedFormProvider = technologicalDocumentPrintedFormProvider ?? throw new ArgumentNullException(nameof(technologicalDocumentPrintedFormProvider));
            this.xsltTransformationResultHelper = xsltTransformationResultHelper ?? throw new ArgumentNullException(nameof(xsltTransformationResultHelper));
            this.documentTextGetter = documentTextGetter ?? throw new ArgumentNullException(nameof(documentTextGetter));
            this.documentContentPropertiesDetector = documentContentPropertiesDetector ?? throw new ArgumentNullException(nameof(documentContentPropertiesDetector));
        }

        public DocumentViewInformation CreateFor([NotNull] IDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));

            // A printed form takes precedence, and its content type and data replace the
            // document's own.
            var documentPrintedForm = technologicalDocumentPrintedFormProvider.FindPrintedFormFor(document);
            if(documentPrintedForm != null)
                return new DocumentViewInformation(
                    documentPrintedForm.ContentType,
                    htmlTextGetter.Get(documentPrintedForm),
                    documentPrintedForm.GetContentData());

            // Reached only when no printed form exists; a null result means the transformer
            // produced nothing for this document.
            var transformResult = documentXsltTransformer.Transform(document);

            // The transformation result's Content becomes the display text, while the helper
            // derives the content type and the content data from the same result.
            if(transformResult != null)
                return new DocumentViewInformation(
                    xsltTransformationResultHelper.GetDocumentContentType(transformResult),
                    transformResult.Content,
                    xsltTransformationResultHelper.GetDocumentContent(transformResult));

            // Content that passes the size check is shown as XML text formatted with the Enc1251
            // encoding.
            if(documentContentPropertiesDetector.HasDisplayableSize(document.GetDocumentContent()))
                return new DocumentViewInformation(
                    document.ContentType,
                    documentTextGetter.FormatXmlSafely(document, RussianEncodings.Enc1251),
                    document.GetContentData());

            // As a last resort the display text is a fixed message, but the document's content
            // type and data are still returned so the content remains available.
            return new DocumentViewInformation(
                document.ContentType,
                "Файл слишком большой",
                document.GetContentData());
        }

        private readonly IDocumentXsltSmartTransformer documentXsltTransformer;
        private readonly IHtmlTextGetter htmlTextGetter;
        private readonly ITechnologicalDocumentPrintedFormProvider technologicalDocumentPrintedFormProvider;
        private readonly IXsltTransformationResultHelper xsltTransformationResultHelper;
        private readonly IDocumentTextGetter documentTextGetter;
        private readonly IDocumentContentPropertiesDetector documentContentPropertiesDetector;
    }
}
