/*
 * Turns a protocol type name and optional content into a PfrReportDCProtocol that carries an
 * affirmative flag. Three notice types are answered from the type name alone, without reading the
 * content. Only the full protocol type reads the content, which is gunzipped unless it is empty
 * and then deserialized from XML.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools.PfrProtocolParser
{
    public class PfrProtocolParser
    {
        public PfrProtocolParser()
        {
            gzip = new SharpZipLibGzip();
        }

        /// <summary>
        /// Null type gives null; the check document is affirmative, while refinement and decline
        /// notices are negative; any other unknown type throws ApplicationException; for the
        /// protocol document, null content gives null.
        /// </summary>
        public PfrReportDCProtocol GetProtocol(string protocolType, byte[] protocolContent)
        {
            if (protocolType == null)
                return null;
            if (protocolType == "PFRReportProtocolCheckDocument")
                return new PfrReportDCProtocol
                    {
                        IsAffirmative = true
                    };
            if (protocolType == "PFRReportProtocolRefinementNoticeDocument")
                return new PfrReportDCProtocol
                    {
                        IsAffirmative = false
                    };
            if (protocolType == "PFRReportDeclineNoticeDocument")
                return new PfrReportDCProtocol
                    {
                        IsAffirmative = false
                    };
            if (protocolType != "PFRReportProtocolDocument")
                throw new ApplicationException("Неподдерживаемый тип протокола: '" + protocolType + "'");
            if (protocolContent == null)
                return null;
            return GetProtocolFor(protocolContent);
        }

        private PfrReportDCProtocol GetProtocolFor(byte[] protocolContent)
        {
            var protocolSerializer = new XmlSerializer(typeof(PfrReportDCProtocol));
            var writeCergProtocolContent = GetDecompressedContent(protocolContent);
            // DTDs are ignored and no resolver is set, so the XML reader does not fetch external
            // entities while deserializing.
            using(var reader = new MemoryStream(writeCergProtocolContent))
            using(var xmlReader = XmlReader.Create(reader, new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore, XmlResolver = null}))
            {
                return (PfrReportDCProtocol)protocolSerializer.Deserialize(xmlReader);
            }
        }

        private byte[] GetDecompressedContent(byte[] compressedContent)
        {
            // Empty content skips decompression and reaches the XML reader as is, so deserializing
            // it throws instead of returning null.
            if (compressedContent.Length == 0)
                return compressedContent;
            return gzip.Decompress(compressedContent);
        }

        private readonly SharpZipLibGzip gzip;
    }
}
