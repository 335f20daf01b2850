/*
 * Generic base for factories that must return a single document kind. It passes the stream, the
 * input properties and the scenario name fixed at construction to LegacyFormatsDocumentsFactory,
 * then narrows the result to TDocument through Convert.
 */
using System.Collections.Generic;
using System.IO;

using Kontur.FormsClassification.Core;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Formats
{
    /// <summary>
    /// Reads a report with LegacyFormatsDocumentsFactory and accepts only a document of the kind
    /// TDocument; any other kind is a format error.
    /// </summary>
    public abstract class TypedDocumentsFactory<TDocument> : IDocumentsFactory<TDocument>
        where TDocument : class, IDocument
    {
        private readonly LegacyFormatsDocumentsFactory documentsFactory;
        private readonly string scenarioName;

        /// <summary>
        /// A null scenario is passed on unchanged; StatDocumentFactory supplies "stat".
        /// </summary>
        protected TypedDocumentsFactory(IClassificationProvider classificationProvider, string scenarioName = null)
        {
            documentsFactory = new LegacyFormatsDocumentsFactory(classificationProvider);
            this.scenarioName = scenarioName;
        }

        public TDocument Create(Stream content, string propertiesScenario = null)
        {
            return Create(content, null);
        }

        /// <summary>
        /// mode, log and propertiesScenario are not read; the scenario always comes from the
        /// constructor.
        /// </summary>
        public TDocument Create(Stream content, IEnumerable<PropEntry> inputProperties, DocumentsFactoryMode mode = DocumentsFactoryMode.LegacyFormats, ILog log = null, string propertiesScenario = null)
        {
            var document = documentsFactory.Create(content, inputProperties, scenarioName);
            var result = Convert(document);
            // Convert gives null for another document kind, and that becomes a
            // DocumentFormatException naming both types.
            if (result == null)
                throw new DocumentFormatException(string.Format("Неверный формат документа. Документ вида {0} не является документом вида {1}.", document.GetType().Name, typeof(TDocument).Name));
            return result;
        }

        /// <summary>
        /// The default is a plain type test, and subclasses can override it to map another document
        /// type.
        /// </summary>
        protected virtual TDocument Convert(IDocument document)
        {
            return document as TDocument;
        }
    }
}
