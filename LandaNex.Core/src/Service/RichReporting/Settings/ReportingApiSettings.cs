/*
 * XML-persisted settings for the reporting API, holding only the instance id.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings
{
    public class ReportingApiSettings : IXmlSettings
    {
        public string InstanceId { get; set; }
    }
}
