/*
 * Turns the check results returned by the external docflow service into one XML error log.
 * SerializeToErrorLog walks the checked documents and maps each document type through the supplied
 * converter. Through GetCheckDocumentErrorElements it collects one error element per log entry of
 * every protocol, and each element is built by CreateErrorElement. CreateErrorElement validates
 * the level and parses the source with GetErrorSource before writing attributes. All elements are
 * created from the same XmlDocument, so they can be appended under its root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;

    public class ProviderProtocolConverter : IProviderProtocolConverter
    {
        public string SerializeToErrorLog(IEnumerable<KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument> checkDocuments, ExternParamsConverter<string, string> documentTypeConverter)
        {
            var document = new XmlDocument();

            var xmlDeclaration = document.CreateXmlDeclaration("1.0", System.Text.Encoding.UTF8.WebName, null);
            // DocumentElement is still null here, so the declaration is simply added as the first
            // node, and the root appended later comes after it.
            document.InsertBefore(xmlDeclaration, document.DocumentElement);

            var checkedDocuments = new List<ProviderProtocolDocumentKey>();
            var errorsElement = document.CreateElement("errors");

            foreach (var checkDocument in checkDocuments)
            {
                // Null types and filenames become empty strings, so the two joined lists below
                // keep one entry per document in the same order. For example, documents typed A
                // and B, where B has no filename, give "A,B" and "a.xml,".
                checkedDocuments.Add(new ProviderProtocolDocumentKey(GetDocumentType(checkDocument, documentTypeConverter) ?? string.Empty, checkDocument.Filename ?? string.Empty));

                foreach (var errorElement in GetCheckDocumentErrorElements(checkDocument, document, documentTypeConverter))
                    errorsElement.AppendChild(errorElement);
            }

            // The summary attributes are written only when at least one document was checked; with
            // no input the result is an empty errors element.
            if (checkedDocuments.Count > 0)
            {
                errorsElement.SetAttribute("checked-document-types", string.Join(",", checkedDocuments.Select(d => d.DocumentType).ToArray()));
                errorsElement.SetAttribute("checked-document-filenames", string.Join(",", checkedDocuments.Select(d => d.Filename).ToArray()));
            }

            document.AppendChild(errorsElement);
            return document.InnerXml;
        }

        internal XmlElement CreateErrorElement(XmlDocument document, [NotNull] string level, [NotNull] string description, [CanBeNull] string source, [CanBeNull] string documentType, [CanBeNull] string protocolType, [CanBeNull] string filename)
        {
            if (level == null)
                throw new ArgumentNullException("level");
            if (description == null)
                throw new ArgumentNullException("description");

            // The level is matched case-insensitively. "warning" and "info" are both written as
            // ErrorLevel.Warning, and only "error" becomes ErrorLevel.Error.
            level = level.ToLowerInvariant();
            if (level != "error" && level != "warning" && level != "info")
                throw new ArgumentException("Invalid value for 'level': " + level, "level");

            // A source that parses as XML but is not a source element yields null and is rejected
            // here; a null source skips this check.
            var errorSource = GetErrorSource(source);
            if (source != null && errorSource == null)
                throw new ArgumentException("Invalid value for 'source': " + source, "source");

            var errorElement = document.CreateElement(ProviderProtocolError.ElementName);
            errorElement.SetAttribute(ProviderProtocolError.AttributeLevel, level == "error"
                                                                                ? ErrorLevel.Error.ToString()
                                                                                : ErrorLevel.Warning.ToString());
            errorElement.SetAttribute(ProviderProtocolError.AttributeDescription, description);
            // Optional attributes are left out when null or empty rather than written blank.
            if (!string.IsNullOrEmpty(documentType))
                errorElement.SetAttribute(ProviderProtocolError.AttributeDocumentType, documentType);
            if (!string.IsNullOrEmpty(protocolType))
                errorElement.SetAttribute(ProviderProtocolError.AttributeProtocolType, protocolType);
            if (!string.IsNullOrEmpty(filename))
                errorElement.SetAttribute(ProviderProtocolError.AttributeFilename, filename);
            errorSource.Serialize(errorElement);

            return errorElement;
        }

        /// <summary>
        /// Parses the source text as XML with external resolution turned off. Text that does not
        /// parse is kept as an escaped string source, and XML whose root is not named source gives
        /// null.
        /// </summary>
        [Obsolete]
        internal ErrorSource GetErrorSource(string source)
        {
            try
            {
                var xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.LoadXml(source);

                if (xml.DocumentElement != null && xml.DocumentElement.Name != "source")
                    return null;

                return ErrorSource.Deserialize(xml.DocumentElement);
            }
            catch (Exception)
            {
                return new StringErrorSource(SecurityElement.Escape(source));
            }
        }

        private List<XmlElement> GetCheckDocumentErrorElements(KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument checkDocument, XmlDocument xmlDocument, ExternParamsConverter<string, string> documentTypeConverter)
        {
            var errorElements = new List<XmlElement>();
            var documentType = GetDocumentType(checkDocument, documentTypeConverter);
            var filename = checkDocument.Filename;

            // A document without protocols adds no error elements.
            if (checkDocument.Protocols == null)
                return errorElements;

            foreach (var checkProtocol in checkDocument.Protocols)
            {
                // Every log entry becomes one element carrying the document's type and filename
                // and the protocol's type.
                errorElements.AddRange(checkProtocol.Logs
                                                    .Select(checkLog => CreateErrorElement(xmlDocument, checkLog.Level, checkLog.Message, checkLog.Source, documentType, checkProtocol.Type, filename)));
            }

            return errorElements;
        }

        private string GetDocumentType(KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument checkDocument, ExternParamsConverter<string, string> documentTypeConverter)
        {
            return documentTypeConverter.FindFormat4(checkDocument.Type);
        }
    }
}
