namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    /// <summary>
    /// The logger that CoreLogger binds to its log4net logger.
    /// </summary>
    public interface ICoreLogger : ILogger
    {
    }
}
