/*
 * Exposes a legacy collector through the common collector interface. Its presentation type is
 * mapped back, and its name-to-value map is turned into properties.
 */
using System.Collections.Generic;
using System.IO;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;
using Kontur.Forms.PropertiesCollector.Common;

namespace Kontur.Forms.PropertiesCollector.Modules
{
    /// <summary>
    /// A legacy collector seen as an IPropertiesCollector; only the main file is read.
    /// </summary>
    internal class LegacyPropertiesCollector : IPropertiesCollector
    {
        private readonly IHlPropertiesCollector collector;

        public LegacyPropertiesCollector(IHlPropertiesCollector collector)
        {
            this.collector = collector;
        }

        /// <summary>
        /// Any legacy type other than Fuf is reported as InnerFuf.
        /// </summary>
        public PresentationType Type => collector.Type == LegacyPresentationType.Fuf ? PresentationType.Fuf : PresentationType.InnerFuf;

        /// <summary>
        /// The iterator is lazy. The legacy collector reads the stream only when the result is
        /// first enumerated, so the stream must still be open then. Each map key becomes one
        /// property with a null third argument.
        /// </summary>
        public IEnumerable<IProperty> GetProperties(Stream file, List<Stream> additionalFiles = null)
        {
            var properties = collector.GetProperties(file);
            foreach (string name in properties.Keys)
                yield return new Property(name, properties[name], (string)null);
        }
    }
}
