/*
 * Decides whether a PFR protocol appendix says the document was only partially accepted, by
 * searching the raw bytes for a fixed phrase. It first parses the content as XML and searches only
 * the inner XML of the first element whose name matches MainElementName. If parsing fails or the
 * phrase is absent, it decodes the bytes both as Windows-1251 and as UTF-8 and searches each text.
 * Matching ignores case and treats non-breaking spaces as ordinary spaces.
 */
using System.IO;
using System.Text;
using System.Xml;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public class PFRReportProtocolAppendixDocumentParser : IPFRReportProtocolAppendixDocumentParser
    {
        // Constants
        private const string PartiallySuccessfulText = "Документ принят частично";
        private const string MainElementName = "ЭДПФР";

        // Methods
        public bool ContainsPartiallySuccessfulText([NotNull] byte[] content)
        {
            // The text fallback also runs when the XML is well-formed but lacks the phrase, so one
            // match in either form is enough.
            return TryExtractAsXmlAppendix(content) || TryExtractAsCommonAppendix(content);
        }

        private static bool ContainsWoNbspWithOrdinalIgnoreCase(string str, string value)
        {
            // An empty search value counts as no match rather than matching everywhere.
            if (string.IsNullOrEmpty(value)) return false;

            string normalizedStr = Normalize(str);
            string normalizedValue = Normalize(value);
            return normalizedStr.IndexOf(normalizedValue, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool TryExtractAsXmlAppendix(byte[] content)
        {
            try
            {
                using (XmlReader xmlReader = XmlReader.Create(new MemoryStream(content)))
                {
                    while (xmlReader.Read())
                    {
                        // The first matching node ends the scan whether or not it holds the
                        // phrase; malformed XML throws inside Read and is caught below.
                        if (xmlReader.LocalName.Equals(MainElementName, System.StringComparison.OrdinalIgnoreCase))
                        {
                            return ContainsWoNbspWithOrdinalIgnoreCase(xmlReader.ReadInnerXml(), PartiallySuccessfulText);
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        private static bool TryExtractAsCommonAppendix(byte[] content)
        {
            try
            {
                // If code page 1251 is unavailable at runtime, GetEncoding throws and the catch
                // returns false, so the UTF-8 search is skipped too.
                string decodedOem = Encoding.GetEncoding(1251).GetString(content);
                string decodedUtf8 = Encoding.UTF8.GetString(content);
                return ContainsWoNbspWithOrdinalIgnoreCase(decodedOem, PartiallySuccessfulText)
                       || ContainsWoNbspWithOrdinalIgnoreCase(decodedUtf8, PartiallySuccessfulText);
            }
            catch
            {
                return false;
            }
        }

        private static string Normalize(string x)
        {
            // Lets text written with U+00A0 between words match the phrase, which uses ordinary
            // spaces.
            return x.Replace("\u00A0", " ");
        }
    }
}
