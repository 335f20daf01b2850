/*
 * Sums numeric attribute values from an XML stream into named totals in one forward pass. A reader
 * is built through InitializeFromList, which derives the element-to-attributes lookup, while the
 * constructor indexes requisite names by "Element@Attribute" path. GetSums adds each matching
 * attribute value at once to requisites without an operation code. It also keeps the values
 * pending, so that a following text node, read as an operation code, can add them to requisites
 * bound to that code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class SummingRequisiteReader
    {
        /// <summary>
        /// Maps each element name to the distinct attribute names to watch, letting GetSums skip
        /// unrelated elements and attributes.
        /// </summary>
        private readonly Dictionary<string, List<string>> elementToAttributesToSum;
        /// <summary>
        /// Maps each "Element@Attribute" path to the requisite names, with their definitions, that
        /// draw from it; several requisites can share one path.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, SumReqProperty>> elemAttributeToReqName;

        private SummingRequisiteReader(Dictionary<string, List<string>> elementToAttributesToSum,
                                       Dictionary<string, SumReqProperty> reqNameToPath)
        {
            this.elementToAttributesToSum = elementToAttributesToSum;
            elemAttributeToReqName = GetElemAttributeToReqname(reqNameToPath);
        }

        public static SummingRequisiteReader InitializeFromList(Dictionary<string, SumReqProperty> reqNameToPath)
        {
            var elementToAttributesToSum = new Dictionary<string, List<string>>();
            // Requisites sharing a path add that attribute to the list only once.
            foreach (var sumReqProperty in reqNameToPath.Values)
            {
                var elementName = sumReqProperty.ElementName;
                var attributeName = sumReqProperty.AttributeName;
                if (!elementToAttributesToSum.ContainsKey(elementName))
                    elementToAttributesToSum.Add(elementName, new List<string>());
                if (!elementToAttributesToSum[elementName].Contains(attributeName))
                    elementToAttributesToSum[elementName].Add(attributeName);
            }
            return new SummingRequisiteReader(elementToAttributesToSum, reqNameToPath);
        }

        public Dictionary<string, decimal> GetSums(Stream fufStream)
        {
            var result = new Dictionary<string, decimal>();
            // Holds pending (path, raw value) pairs from the last matching element, waiting for an
            // operation code. They are emptied whenever another element starts, except in the
            // КодВидОпер case below.
            var attsWithVidOperCode = new List<Tuple<string, string>>();
            // Records the operation codes already applied to the current pending values, so a
            // repeated code does not add them twice.
            var exclusiveSums = new List<string>();
            using (var reader = XmlReader.Create(fufStream))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Text:
                            // For example, take A bound to code "01" and B with no code, both on
                            // Elem@Sum. Elem Sum="10" followed by two КодВидОпер children holding
                            // "01" gives B=10 at the element and A=10 at the first text; the
                            // second "01" is skipped.
                            if (attsWithVidOperCode.Any() &&
                                !exclusiveSums.Contains(reader.Value)) //reader.Value == КодВидОпер
                            {
                                var vidOperCode = reader.Value;
                                // Requisite names are unique across paths, and one element never
                                // repeats an attribute, so ToDictionary meets no duplicate key
                                // here.
                                var mapReqnameToSumReqProperty = attsWithVidOperCode
                                    .Select(tuple => tuple.Item1)
                                    .SelectMany(reqPath => elemAttributeToReqName[reqPath])
                                    .ToDictionary(sumReqProperty => sumReqProperty.Key,
                                                  sumReqProperty => sumReqProperty.Value);
                                foreach (var sumReqProperty in mapReqnameToSumReqProperty
                                    .Where(r => r.Value.VidOperCode == vidOperCode))
                                {
                                    foreach (var tuple in attsWithVidOperCode)
                                    {
                                        var reqPath = sumReqProperty.Value.ElementName + "@" +
                                                      sumReqProperty.Value.AttributeName;
                                        if (reqPath == tuple.Item1)
                                            AddToSumOrCreate(result, sumReqProperty.Key, tuple.Item2);
                                    }
                                }
                                exclusiveSums.Add(vidOperCode);
                            }
                            break;
                        case XmlNodeType.Element:
                            var elementName = reader.Name;
                            // A КодВидОпер element keeps the pending values so its text can still
                            // apply them. Any other element, or one arriving with nothing pending,
                            // starts afresh.
                            if (elementName == "КодВидОпер" && attsWithVidOperCode.Any()) //duplicates
                                break;
                            attsWithVidOperCode.Clear();
                            if (exclusiveSums.Count != 0)
                                exclusiveSums = new List<string>();

                            if (!elementToAttributesToSum.ContainsKey(elementName))
                                break;
                            var attributes = elementToAttributesToSum[elementName];
                            while (reader.MoveToNextAttribute())
                            {
                                var attributeName = reader.Name;
                                if (!attributes.Contains(attributeName))
                                    continue;
                                var reqPath = elementName + "@" + attributeName;
                                var attributeValue = reader.Value;
                                var mapReqnameToSumReqProperty = elemAttributeToReqName[reqPath];
                                foreach (var sumReqProperty in mapReqnameToSumReqProperty
                                    .Where(r => r.Value.VidOperCode == null))
                                {
                                    AddToSumOrCreate(result, sumReqProperty.Key, attributeValue);
                                }
                                // Values stay pending even when no coded requisite uses this path;
                                // the text branch then finds no match and adds nothing.
                                attsWithVidOperCode.Add(new Tuple<string, string>(reqPath, attributeValue));
                            }
                            break;
                    }
                }
                return result;
            }
        }

        private Dictionary<string, Dictionary<string, SumReqProperty>> GetElemAttributeToReqname(
            Dictionary<string, SumReqProperty> sumReqProperties)
        {
            var elemAttributeToReqName =
                new Dictionary<string, Dictionary<string, SumReqProperty>>();
            foreach (var sumReqProperty in sumReqProperties)
            {
                var elementAttributeName = sumReqProperty.Value.ElementName + "@" +
                                           sumReqProperty.Value.AttributeName;
                if (!elemAttributeToReqName.ContainsKey(elementAttributeName))
                    elemAttributeToReqName.Add(elementAttributeName,
                                               new Dictionary<string, SumReqProperty>());
                // Requisite names are keys of the source dictionary, so this Add never meets a
                // duplicate within one path.
                elemAttributeToReqName[elementAttributeName].Add(sumReqProperty.Key, sumReqProperty.Value);
            }
            return elemAttributeToReqName;
        }

        private void AddToSumOrCreate(Dictionary<string, decimal> result, string key, string value)
        {
            decimal val;
            // NumberStyles.Any with the invariant culture reads "1,234.50" as 1234.50. Unparseable
            // or out-of-range text is skipped silently, so a total exists only after some value
            // parsed.
            if (!decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out val))
                return;
            if (!result.ContainsKey(key))
                result.Add(key, val);
            else
                result[key] += val;
        }
    }
}
