namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    /// <summary>
    /// The logger that RootLogger binds to its log4net logger.
    /// </summary>
    public interface IRootLogger : ILogger
    {
    }
}
