/*
 * Wraps an XmlPropertiesCollector together with default plugins and a default GFV, so callers can
 * collect properties from XML streams or get a tree node for a scenario. GetProperties rewinds the
 * main stream and any additional streams, then opens XmlReaders on them. It merges the stored
 * plugins with the per-call ones, picks a GFV, and hands everything to the collector. The
 * GetTreeNode overloads pass straight through to the collector's tree factory; the scenario-only
 * overload supplies an empty plugin list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Kontur.Forms.PropertiesCollector.Common;

namespace Kontur.Forms.PropertiesCollector.Mechanics
{
    internal class DataProcessor
    {
        private readonly XmlPropertiesCollector xmlPropertiesCollector;
        private readonly int? gfv;
        private readonly List<object> plugins;

        public DataProcessor(XmlPropertiesCollector xmlPropertiesCollector, int? gfv, List<object> plugins)
        {
            this.xmlPropertiesCollector = xmlPropertiesCollector;
            this.gfv = gfv;
            this.plugins = plugins;
        }

        public IEnumerable<IProperty> GetProperties(Stream fuf, string scenario = "default", int? gfv = null, List<Stream> additionalFiles = null)
        {
            return GetProperties(fuf, new List<object>(), scenario, gfv, additionalFiles);
        }

        public IEnumerable<IProperty> GetProperties(Stream fuf, List<object> additionalPlugins, string scenario = "default", int? gfv = null, List<Stream> additionalFiles = null)
        {
            // Rewinds seekable streams so a stream the caller has already read is parsed from its
            // start; a non-seekable stream is read from its current position.
            if (fuf.CanSeek)
                fuf.Seek(0, SeekOrigin.Begin);

            List<XmlReader> additionalDocumentReaders = null;
            // When additionalFiles is null, the collector receives null rather than an empty list.
            if (additionalFiles != null)
            {
                additionalDocumentReaders = new List<XmlReader>();
                foreach (var additionalFile in additionalFiles)
                {
                    if (additionalFile.CanSeek)
                        additionalFile.Seek(0, SeekOrigin.Begin);

                    additionalDocumentReaders.Add(XmlReader.Create(additionalFile));
                }
            }

            // Stored plugins come first, then the per-call ones, and duplicates are kept.
            var pluginsToAdd = plugins.Concat(additionalPlugins).ToList();

            // A per-call GFV wins over the constructor value, which wins over 0; for example, gfv
            // null with a stored 5 gives 5, and both null gives 0.
            var containingGfv = gfv ?? this.gfv ?? 0;
            var documentReader = XmlReader.Create(fuf);

            var properties =
                xmlPropertiesCollector.GetProperties(documentReader, pluginsToAdd, scenario, containingGfv, additionalDocumentReaders);

            return properties;
        }

        public ITreeNode GetTreeNode(List<object> plugins, string scenario)
        {
            return xmlPropertiesCollector.GetTreeNode(plugins, scenario);
        }

        public ITreeNode GetTreeNode(string scenario)
        {
            return GetTreeNode(new List<object>(), scenario);
        }
    }
}
