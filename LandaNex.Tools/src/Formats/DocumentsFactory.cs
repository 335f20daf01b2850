/*
 * Wraps a library document factory behind a simpler Create call. It parses the stream with a fixed
 * mode and its own log, then runs each supplied fixer over the result in array order before
 * returning it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TelnoVik.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class DocumentsFactory<T> : IDocumentsFactory<T>
        where T : TelnoVik.Formats.IDocument
    {
        public DocumentsFactory(
            [NotNull] TelnoVik.Formats.IDocumentsFactory<T> documentsFactory,
            [NotNull] IDocumentFixer[] documentFixers)
        {
            if (documentsFactory == null)
                throw new ArgumentNullException(nameof(documentsFactory));
            if (documentFixers == null)
                throw new ArgumentNullException(nameof(documentFixers));

            this.documentsFactory = documentsFactory;
            this.documentFixers = documentFixers;
        }

        public T Create(Stream content, IEnumerable<PropEntry> inputProperties = null)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            // Mode and log come from the fields below, not from the caller, and the trailing null
            // fills the factory's last parameter, which is the properties scenario in the
            // wrapper's signature.
            var document = documentsFactory.Create(content, inputProperties, mode, log, null);
            // Fixers change the document in place; with an empty array the document is returned
            // exactly as parsed.
            foreach (var documentFixer in documentFixers)
            {
                documentFixer.Fix(document);
            }
            return document;
        }

        /// <summary>
        /// Every parse uses Flash mode, whatever default the inner factory declares.
        /// </summary>
        private const DocumentsFactoryMode mode = DocumentsFactoryMode.Flash;
        /// <summary>
        /// Each factory instance makes its own log object when it is constructed.
        /// </summary>
        private readonly TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging.IVostokLog log = new TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging.VostokLog();
        private readonly TelnoVik.Formats.IDocumentsFactory<T> documentsFactory;
        private readonly IDocumentFixer[] documentFixers;
    }
}
