namespace TelnoVik.GARLENOR.ReportsSender.Settings.CommonSettings
{
    /// <summary>
    /// The settings of the ReportsSender program itself.
    /// </summary>
    public interface IReportsSenderSettingsProvider
    {
        [NotNull]
        ReportsSenderSettings Settings { get; }
    }
}
