/*
 * Turns an ION request into an FnsIonRequestParseResult, either from raw content or from a request
 * document already in the system. Raw content is read as a stream and built into a document by the
 * smart factory. An existing request document is fetched through the formats document getter. Both
 * paths end in ParseInternal, which chooses the result constructor by the document's runtime type.
 */
using System;
using RoboContainer;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Разбирает файл с документом "Запрос для передачи в ИОН"
    /// </summary>
    public class FnsIonRequestParser : IFnsIonRequestParser
    {
        /// <summary>
        /// Built by the RoboContainer container; all three dependencies are checked here, though
        /// the classification is used only by results for new-layout requests.
        /// </summary>
        [RoboContainer.Infection.ContainerConstructor]
        public FnsIonRequestParser([NotNull] IFormatsDocumentGetter formatsDocumentGetter, [NotNull] IIonDocumentSmartFactory ionDocumentsFactory, IFormsClassification formsClassification)
        {
            if (formatsDocumentGetter == null)
                throw new ArgumentNullException("formatsDocumentGetter");
            if (ionDocumentsFactory == null)
                throw new ArgumentNullException("ionDocumentsFactory");
            if (formsClassification == null)
                throw new ArgumentNullException("formsClassification");
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.ionDocumentsFactory = ionDocumentsFactory;
            this.formsClassification = formsClassification;
        }

        public FnsIonRequestParseResult Parse(IData content)
        {
            if (content == null)
                throw new ArgumentNullException("content");
            // The stream is disposed when the using block ends, which is after the result has been
            // built from the document.
            using (var contentStream = content.GetStream())
            {
                var ionDocument = ionDocumentsFactory.Create(contentStream, new LandaNexInputProperties());
                return ParseInternal(ionDocument);
            }
        }

        public FnsIonRequestParseResult Parse(IFnsIonRequestDocument requestDocument)
        {
            if (requestDocument == null)
                throw new ArgumentNullException("requestDocument");
            return ParseInternal(formatsDocumentGetter.Get(requestDocument, false));
        }

        private FnsIonRequestParseResult ParseInternal(LandaNexDocument formatsDocument)
        {
            // The new-layout type is tried first; a document of neither type ends in a plain
            // Exception.
            var ionDocument = formatsDocument as LandaNexIonDocument;
            if (ionDocument != null)
                return new FnsIonRequestParseResult(ionDocument, formsClassification);
            var ionDocumentOld = formatsDocument as LandaNexIonDocumentOld;
            if (ionDocumentOld != null)
                return new FnsIonRequestParseResult(ionDocumentOld);
            throw new Exception("Ошибка при загрузке запроса ИОН. Неверный формат документа");
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IIonDocumentSmartFactory ionDocumentsFactory;
        private readonly IFormsClassification formsClassification;
    }
}
