/*
 * Settings fixer for the reporting API settings. Fix leaves the settings unchanged.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings
{
    // ReSharper disable UnusedParameter.Local
    public class ReportingApiSettingsFixer: IXmlSettingsFixer<ReportingApiSettings>
    {
        public void Fix(ReportingApiSettings settings)
        {
        }
    }
    // ReSharper disable UnusedParameter.Local
}
