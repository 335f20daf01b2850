/*
 * XML contracts for a check-report response: a provider protocol for the report, an optional one
 * for the warrant, and, in the extended form, corrected documents, descriptions, a need-warrant
 * flag and an error message. Both response classes use the same CheckReportResponse root element,
 * and the two serializers bind them.
 */
using System.Xml.Serialization;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    internal class CheckReportResponseSerializer : DocumentSerializer<CheckReportResponse>
    {
        public CheckReportResponseSerializer()
            : base(null)
        {
        }
    }

    internal class CheckReportResponseExtendedSerializer : DocumentSerializer<CheckReportResponseExtended>
    {
        public CheckReportResponseExtendedSerializer()
            : base(null)
        {
        }
    }

    [XmlRoot("CheckReportResponse")]
    public class CheckReportResponse : ICheckReportResponse
    {
        /// <summary>
        /// NotNull and CanBeNull here are analysis annotations only; XmlSerializer does not enforce
        /// them when reading or writing.
        /// </summary>
        [NotNull]
        [XmlElement("ReportProviderProtocol")]
        public ProviderProtocol ReportProviderProtocol { get; set; }

        /// <summary>
        /// IsNullable makes the serializer write an element marked xsi:nil when the warrant
        /// protocol is null, instead of leaving the element out.
        /// </summary>
        [CanBeNull]
        [XmlElement("WarrantProviderProtocol", IsNullable = true)]
        public ProviderProtocol WarrantProviderProtocol { get; set; }
    }

    [XmlRoot("ProviderProtocol")]
    public class ProviderProtocol
    {
        /// <summary>
        /// XmlSerializer carries byte arrays as base64 text inside this element.
        /// </summary>
        [NotNull]
        [XmlElement("ProviderProtocolContent")]
        public byte[] Content { get; set; }
    }

    [XmlRoot("DocumentContent")]
    public class DocumentContentBytes
    {
        [NotNull]
        [XmlElement("Content")]
        public byte[] Content { get; set; }
    }

    /// <summary>
    /// Inherits both provider protocol elements and reuses the base root name, so the same document
    /// shape is read with the extra elements filled in.
    /// </summary>
    [XmlRoot("CheckReportResponse")]
    public class CheckReportResponseExtended : CheckReportResponse
    {
        [NotNull]
        [XmlElement("CorrectedReport")]
        public DocumentContentBytes CorrectedReport { get; set; }

        [NotNull]
        [XmlElement("ReportDescription")]
        public DocumentContentBytes ReportDescription { get; set; }

        [XmlElement("NeedWarrantFlag")]
        public NeedWarrantFlag NeedWarrantFlag { get; set; }

        [CanBeNull]
        [XmlElement("CorrectedWarrant")]
        public DocumentContentBytes CorrectedWarrant { get; set; }

        [CanBeNull]
        [XmlElement("WarrantDescription")]
        public DocumentContentBytes WarrantDescription { get; set; }

        [CanBeNull]
        [XmlElement("ErrorMessage")]
        public string ErrorMessage { get; set; }
    }
}
