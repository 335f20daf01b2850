/*
 * Supplies default settings: a new instance whose InstanceId is null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings
{
    public class ReportingApiSettingsFactory : IXmlSettingsFactory<ReportingApiSettings>
    {
        public ReportingApiSettings Create()
        {
            return new ReportingApiSettings();
        }
    }
}
