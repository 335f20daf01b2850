/*
 * Holds the program settings; auto-clicks start as a fresh object.
 */
namespace TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings
{
    public class ReportsSenderSettings
    {
        [NotNull]
        public JobFormAutoClicksSettings JobFormAutoClicksSettings { get; set; } = new JobFormAutoClicksSettings();
    }
}
