/*
 * Adapts the library's untyped DocumentsFactory to the generic IDocumentsFactory<IDocument>
 * interface, so DocumentsFactory<T> can wrap it like the per-kind factories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.Core;
using TelnoVik.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class UniversalDocumentsFactoryWrapper : TelnoVik.Formats.IDocumentsFactory<TelnoVik.Formats.IDocument>
    {
        public UniversalDocumentsFactoryWrapper([NotNull] IClassificationProvider classificationProvider)
        {
            if (classificationProvider == null)
                throw new ArgumentNullException(nameof(classificationProvider));

            this.documentsFactory = new DocumentsFactory(classificationProvider);
        }

        /// <summary>
        /// The overload without properties is not supported and always throws, so callers must use
        /// the overload below.
        /// </summary>
        public TelnoVik.Formats.IDocument Create(Stream content, string propertiesScenario = null)
        {
            throw new NotSupportedException();
        }

        public TelnoVik.Formats.IDocument Create(Stream content, IEnumerable<PropEntry> inputProperties,
            DocumentsFactoryMode mode = DocumentsFactoryMode.LegacyFormats, Vostok.Logging.Abstractions.ILog log = null, string propertiesScenario = null)
        {
            // Only content, properties and mode are forwarded. The caller's log and scenario are
            // ignored: a new VostokLog is made per call, and null fills both the third argument
            // and the scenario.
            return documentsFactory.Create(content, inputProperties, null, mode, new TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging.VostokLog(), null);
        }

        private readonly DocumentsFactory documentsFactory;
    }
}
