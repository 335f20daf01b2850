using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// Base of the pension-fund getters: reads the XML bunch with element paths of up to
    /// maxParentTags tags and sums money amounts.
    /// </summary>
    internal abstract class PfrRsvAdditionalPropertiesGetterBase : IAdditionalPropertiesGetter
    {
        protected const string PropertyName_IsZeroBalance = "IsZeroBalance";

        protected readonly XmlRequisiteReader requisiteReader;

        protected PfrRsvAdditionalPropertiesGetterBase(Stream content, int maxParentTags)
        {
            content.Seek(0, SeekOrigin.Begin);
            requisiteReader = new XmlRequisiteReader(new XmlTextReader(content) {XmlResolver = null}, maxParentTags);
        }

        public abstract HashSet<PropEntry> GetAdditionalProperties();

        /// <summary>
        /// Sum of the amounts in the given children of the tag; a missing child counts as zero.
        /// </summary>
        protected decimal GetTagTotalValue(string tag, string[] innerTags)
        {
            decimal total = 0;
            foreach (var innerTag in innerTags)
            {
                var value = requisiteReader.Read(tag + "/" + innerTag);
                if (!string.IsNullOrEmpty(value))
                    total += GetParsedDecimalTagValue(value);
            }
            return total;
        }

        /// <summary>
        /// Amounts are written with a dot or a comma before the kopecks, e.g. "1500.50".
        /// </summary>
        protected decimal GetParsedDecimalTagValue(string value)
        {
            return decimal.Parse(value.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture);
        }
    }
}
