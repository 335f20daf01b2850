namespace KE.API.RichReporting
{
    /// <summary>
    /// How the reporting client's channels are set up.
    /// </summary>
    public interface IReportingApiClientConfigurationProvider
    {
        ReportingApiClientConfiguration Get();
    }
}
