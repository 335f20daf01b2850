/*
 * A report check result as XmlSerializer maps it: a required report protocol and an optional
 * warrant protocol. IsNullable makes a null warrant protocol come out as an xsi:nil element
 * instead of being left out.
 */
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    // ReSharper disable UnusedMemberInSuper.Global
    public interface ICheckReportResponse
    {
        [NotNull]
        [XmlElement("ReportProviderProtocol")]
        Fns.ProviderProtocol ReportProviderProtocol { get; set; }

        [CanBeNull]
        [XmlElement("WarrantProviderProtocol", IsNullable = true)]
        Fns.ProviderProtocol WarrantProviderProtocol { get; set; }
    }
}
