/*
 * Wraps a legacy collector so it can be used where an IPropertiesCollector is expected. The
 * constructor maps the legacy presentation type once and records the wrapped object's runtime
 * type. GetProperties sends only the main stream to the legacy collector and turns its name/value
 * result into Property objects. The extension method is a shorter way to build the wrapper.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;
using Kontur.Forms.PropertiesCollector.Common;

namespace Kontur.Forms.PropertiesCollector.BL.Trash
{
    internal class PropertiesCollectorAdapter : IPropertiesCollector
    {
        private readonly IHlPropertiesCollector hlPropertiesCollector;

        public PropertiesCollectorAdapter(IHlPropertiesCollector hlPropertiesCollector)
        {
            this.hlPropertiesCollector = hlPropertiesCollector;
            // Holds the runtime class of the wrapped collector, not the interface type.
            UnderlineType = hlPropertiesCollector.GetType();
            // Converting here means an unmapped legacy type throws while the adapter is built, not
            // when properties are first read.
            Type = ConvertPresentationType(this.hlPropertiesCollector.Type);
        }

        public System.Type UnderlineType { get; }
        public PresentationType Type { get; }

        public IEnumerable<IProperty> GetProperties(Stream file, List<Stream> additionalFiles = null)
        {
            // The additional streams are ignored, since the legacy collector accepts only one
            // stream.
            var properties = hlPropertiesCollector.GetProperties(file);
            return EnumerateAsIProperties(properties);
        }

        /// <summary>
        /// Runs lazily, so nothing is yielded until the caller enumerates. The NameValueCollection
        /// indexer joins several values under one key with commas.
        /// </summary>
        private static IEnumerable<IProperty> EnumerateAsIProperties(NameValueCollection nvcOfProps)
        {
            foreach (string name in nvcOfProps.Keys)
                yield return new Property(name, nvcOfProps[name], (string)null);
        }

        private static PresentationType ConvertPresentationType(LegacyPresentationType type)
        {
            switch (type)
            {
                case LegacyPresentationType.Fuf:
                    return PresentationType.Fuf;
                case LegacyPresentationType.InnerFuf:
                    return PresentationType.InnerFuf;
                default:
                    // Reached for any legacy value other than Fuf and InnerFuf.
                    throw new System.InvalidOperationException($"Unknown value: {nameof(type)} = {type}");
            }
        }
    }

    internal static class PropertiesCollectorExtensions
    {
        public static IPropertiesCollector Adapt(this IHlPropertiesCollector hlPropertiesCollector)
            => new PropertiesCollectorAdapter(hlPropertiesCollector);
    }
}
