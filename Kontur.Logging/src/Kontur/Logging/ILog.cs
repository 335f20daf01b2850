namespace Kontur.Logging
{
    /// <summary>
    /// The log the JSON formatters write to: only the levels they use.
    /// </summary>
    public interface ILog
    {
        void Warn(string message);

        void Error(string message);
    }
}
