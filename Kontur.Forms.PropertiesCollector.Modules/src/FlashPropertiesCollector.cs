/*
 * Feeds a report stream and its additional streams, as XML readers, into a compiled collector,
 * together with the classification snapshot, the form's gfv and the scenario. The full result is
 * materialized before it is returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Kontur.Forms.PropertiesCollector.Common;
using Kontur.Forms.PropertiesCollector.Mechanics;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.PropertiesCollector.Modules
{
    /// <summary>
    /// Runs compiled rules over a report and its additional files; the classification snapshot is
    /// given to the rules as a plugin.
    /// </summary>
    internal class FlashPropertiesCollector : IPropertiesCollector
    {
        private readonly XmlPropertiesCollector collector;
        private readonly IClassificationSnapshot classificationSnapshot;
        private readonly int gfv;
        private readonly string scenario;

        public FlashPropertiesCollector(XmlPropertiesCollector collector, IClassificationSnapshot classificationSnapshot, int gfv, PresentationType presentation, string scenario)
        {
            this.collector = collector;
            this.classificationSnapshot = classificationSnapshot;
            this.gfv = gfv;
            this.scenario = scenario;
            Type = presentation;
        }

        public PresentationType Type { get; }

        public IEnumerable<IProperty> GetProperties(Stream file, List<Stream> additionalFiles = null)
        {
            // Readers are created without an XML resolver and with DTDs ignored, so external
            // resources and DTDs in a report are not resolved or processed.
            var settings = new XmlReaderSettings {XmlResolver = null, DtdProcessing = DtdProcessing.Ignore};
            // A seekable additional stream is rewound to its start before reading. A non-seekable
            // one is read from wherever it stands. A null list stays null.
            var additionalReaders = additionalFiles?.Select(s =>
                {
                    if (s.CanSeek)
                        s.Seek(0, SeekOrigin.Begin);
                    return XmlReader.Create(s, settings);
                }).ToList();
            // The main stream is not rewound. A null scenario becomes "default". ToList forces all
            // properties to be read now, while the readers over the caller's streams are still in
            // use, instead of on later enumeration.
            return collector.GetProperties(XmlReader.Create(file, settings), new object[] {classificationSnapshot}, scenario ?? "default", gfv, additionalReaders).ToList();
        }
    }
}
