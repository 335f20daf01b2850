/*
 * Builds the program settings through the shared settings provider base, pointed at the program's
 * settings file path.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings
{
    /// <summary>
    /// The program's settings, kept in ReportsSender.exe.setting of the configuration folder.
    /// </summary>
    public class ReportsSenderSettingsProvider : SettingsProvider<ReportsSenderSettings>, IReportsSenderSettingsProvider
    {
        public ReportsSenderSettingsProvider()
            : base(ApplicationLocation.ConfigurationLocation.ReportsSenderExeSettingFile.GetPath(), false)
        {
        }

        protected override ReportsSenderSettings GetDefault()
        {
            // A new object each time: auto-clicks are off and Pause is 0.
            return new ReportsSenderSettings();
        }
    }
}
