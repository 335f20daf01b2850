/*
 * Builds a TDocument from a content stream, optionally with input properties, a mode defaulting to
 * LegacyFormats, a log and a properties scenario name.
 */
using System.Collections.Generic;
using System.IO;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Formats
{
    public interface IDocumentsFactory<TDocument>
    {
        TDocument Create(Stream content, string propertiesScenario = null);
        TDocument Create(Stream content, IEnumerable<PropEntry> inputProperties, DocumentsFactoryMode mode = DocumentsFactoryMode.LegacyFormats, ILog log = null, string propertiesScenario = null);
    }
}
