namespace TelnoVik.GARLENOR.ReportsSender.Applications.Configurator
{
    /// <summary>
    /// Starts the configurator of accounts. The document actions are given it; no member is
    /// called yet.
    /// </summary>
    public interface IConfiguratorRunner
    {
    }
}
