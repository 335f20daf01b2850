/*
 * An Error that also records the document type, protocol type and filename of a provider check. It
 * reads itself back from the error elements written by ProviderProtocolConverter, using the shared
 * element and attribute names declared here.
 */
using System.Xml;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class ProviderProtocolError : Error
    {
        public ProviderProtocolError(string description, ErrorSource source, ErrorLevel level, string documentType, string protocolType, string filename)
            : base(description, source, level)
        {
            DocumentType = documentType;
            ProtocolType = protocolType;
            Filename = filename;
        }

        public static ProviderProtocolError Deserialize(XmlElement errorElement)
        {
            // Any element not named error yields null instead of an exception.
            if (errorElement.Name != ElementName)
                return null;

            // Absent attributes come back from GetAttribute as empty strings, not null.
            var description = errorElement.GetAttribute(AttributeDescription);
            var level = ErrorLevel.Parse(errorElement.GetAttribute(AttributeLevel));
            var documentType = errorElement.GetAttribute(AttributeDocumentType);
            var protocolType = errorElement.GetAttribute(AttributeProtocolType);
            var filename = errorElement.GetAttribute(AttributeFilename);

            // The first child element holds the error source. The "*" step matches only elements,
            // so the cast holds when such a child exists.
            return
                ((XmlElement)errorElement.SelectSingleNode("*"))
                    .Return(ErrorSource.Deserialize)
                    .Return(
                        errorSource =>
                            new ProviderProtocolError(description, errorSource, level, documentType, protocolType, filename));
        }

        public string DocumentType { get; private set; }
        public string ProtocolType { get; private set; }
        public string Filename { get; private set; }

        /// <summary>
        /// These names must match what CreateErrorElement writes, or written logs can no longer be
        /// read back.
        /// </summary>
        public const string ElementName = "error";
        public const string AttributeDescription = "description";
        public const string AttributeLevel = "level";
        public const string AttributeDocumentType = "document-type";
        public const string AttributeProtocolType = "protocol-type";
        public const string AttributeFilename = "filename";

        /// <summary>
        /// Two errors are equal only when the base error matches and all three extra strings match
        /// ordinally; Equals(object) also requires the same runtime type.
        /// </summary>
        protected bool Equals(ProviderProtocolError other)
        {
            return base.Equals(other) && string.Equals(DocumentType, other.DocumentType) && string.Equals(ProtocolType, other.ProtocolType) && string.Equals(Filename, other.Filename);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((ProviderProtocolError)obj);
        }

        public override int GetHashCode()
        {
            // Combines the base hash with the three strings, using 0 for null, so the hash covers
            // the same fields as Equals.
            return ((base.GetHashCode() * 397 ^ (DocumentType != null ? DocumentType.GetHashCode() : 0)) * 397 ^ (ProtocolType != null ? ProtocolType.GetHashCode() : 0)) * 397 ^ (Filename != null ? Filename.GetHashCode() : 0);
        }
    }
}
