/*
 * Builds a flat name/value property set for one XML report. Form names and the type come from the
 * classification snapshot by the gfv number, and further values are read from the document by
 * fixed XPath expressions. GetProperties loads the whole stream into an XmlDocument using the
 * encoding the classification gives for gfv. It then adds one entry per non-empty match and a
 * derived IsCorrective flag.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using Kontur.FormsClassification;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class RpnPropertiesCollector : IHlPropertiesCollector
    {
        public RpnPropertiesCollector(int gfv, Kontur.FormsClassification.Core.IClassificationSnapshot classificationSnapshot)
        {
            this.gfv = gfv;
            this.classificationSnapshot = classificationSnapshot;
        }

        public LegacyPresentationType Type { get { return LegacyPresentationType.InnerFuf; }}

        public NameValueCollection GetProperties(Stream file)
        {
            var properties = new NameValueCollection();
            var classification = classificationSnapshot.Classification;
            var classificationTrash = classificationSnapshot.ClassificationTrash;
            properties.Add("FormName", classification.GetForm(gfv).Name);
            properties.Add("FormShortName", classification.GetForm(gfv).ShortName);
            properties.Add("TypeInf", classificationTrash.GetTypeInf(gfv));
            properties.Add("PropertiesVersion", 2.ToString());
            // Only seekable streams are rewound; a non-seekable stream is read from its current
            // position.
            if (file.CanSeek)
                file.Seek(0, SeekOrigin.Begin);
            var doc = new XmlDocument();
            var encoding = classificationTrash.GetEncoding(gfv);
            // The byte-order-mark flag lets a BOM in the file override the configured encoding.
            // Disposing the StreamReader also closes the caller's stream.
            using (var textReader = new StreamReader(file, encoding, true))
            using (var reader = XmlReader.Create(textReader))
            {
                doc.Load(reader);
                foreach (var propertyName in propertyToXPathDictionary.Keys)
                {
                    var node = doc.SelectSingleNode(propertyToXPathDictionary[propertyName]);
                    // Missing or empty nodes add no entry, so callers see such keys as absent
                    // rather than empty.
                    if (node == null || string.IsNullOrEmpty(node.InnerText))
                        continue;
                    properties.Add(propertyName, node.InnerText);
                }
                // Only a CalcType of exactly "2" marks the report corrective. When CalcType is
                // absent the indexer returns null and the flag is "false".
                properties.Add("IsCorrective", properties["CalcType"] == "2" ? @"true" : @"false");
            }
            return properties;
        }

        #region env

        protected readonly int gfv;
        private readonly Kontur.FormsClassification.Core.IClassificationSnapshot classificationSnapshot;

        /// <summary>
        /// "//ORG_INFO[1]" matches ORG_INFO elements that are first among their siblings, and
        /// SelectSingleNode takes the first match in document order.
        /// </summary>
        private static readonly Dictionary<string, string> propertyToXPathDictionary = new Dictionary<string, string>
            {
                {"INN", "//ORG_INFO[1]/INN"},
                {"KPP", "//ORG_INFO[1]/KPP"},
                {"OrgName", "//ORG_INFO[1]/FNAME"},
                {"ShortOrgName", "//ORG_INFO[1]/SNAME"},
                {"AccountingYear", "/DATA_PACKET_NI/@YEAR"},
                {"AccountingPeriodCode", "/DATA_PACKET_NI/@RPT_PERIOD"},
                {"Rosprir", "//ORG_INFO[1]/CALC_PAYMENT/ROSPRIR"},
                {"IDPol", "/DATA_PACKET_NI/@RPN_TO"},
                {"CalcType", "/DATA_PACKET_NI/@CALC_TYPE"},
                {"CorrectionNumber", "/DATA_PACKET_NI/@NUMB_COR_RPT"}
            };

        #endregion
    }
}
