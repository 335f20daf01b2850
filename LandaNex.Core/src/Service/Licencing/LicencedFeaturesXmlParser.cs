/*
 * Reads the licensed feature list from a UTF-8 XML document and maps feature codes to
 * LicencedFeature instances. It also serves LicenceInfoParser's lookup of setting file names.
 * Unknown codes are dropped silently, while malformed input fails the whole parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    internal class LicencedFeaturesXmlParser : ILicencedFeaturesParser
    {
        public IList<LicencedFeature> Parse(byte[] content)
        {
            try
            {
                var configFileDoc = new XmlDocument();
                configFileDoc.LoadXml(Encoding.UTF8.GetString(content));

                var result = new List<LicencedFeature>();
                // Only direct children of a root element named features are read, and the names of
                // those child elements are ignored.
                var featureNodes = configFileDoc.SelectNodes("features/*");
                foreach(XmlNode featureNode in featureNodes)
                {
                    // Elements with no attributes are skipped. An element with attributes but no
                    // code attribute makes the lookup throw, and the catch below wraps that error.
                    if(featureNode.Attributes.Count > 0)
                    {
                        var featureCode = featureNode.Attributes["code"].Value;
                        var feature = FindFeatureByCode(featureCode);
                        if(feature != null)
                            result.Add(feature);
                    }
                }
                return result;
            }
            catch(Exception ex)
            {
                // Every failure, from decoding through lookup, surfaces as
                // LicencedFeaturesXmlParserException with the cause inside.
                throw new LicencedFeaturesXmlParserException(ex);
            }
        }

        public LicencedFeature FindFeatureByCode([CanBeNull] string featureCode)
        {
            if(featureCode == null)
                return null;
            // Matching is case-insensitive: AutoFNS, autofns and AUTOFNS all lower to autofns and
            // return AutoFNS.
            switch (featureCode.ToLowerInvariant())
            {
            case "autoion":
                    return LicencedFeature.AutoION;
            case "autoexport":
                    return LicencedFeature.AutoExport;
            case "autofns":
                    return LicencedFeature.AutoFNS;
            case "ion":
                    return LicencedFeature.ION;
            case "ignoreattachmentswhencheckfnsreports":
                return LicencedFeature.IgnoreAttachmentsWhenCheckFnsReports;
            case "supplementaryxslt":
                    return LicencedFeature.SupplementaryXslt;
            default:
                    return null;
            }
        }
    }
}
