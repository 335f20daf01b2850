namespace Vostok.Logging.Abstractions
{
    /// <summary>
    /// Stands in for Vostok.Logging.Abstractions' LogLevel (not served on NuGet): the importance of a log event.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
