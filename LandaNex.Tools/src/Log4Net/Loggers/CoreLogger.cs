/*
 * Logger bound to the log4net logger named "Core", forwarding every call through LoggerBase.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    public class CoreLogger : LoggerBase, ICoreLogger
    {
        public CoreLogger()
            : base(LogManager.GetLogger("Core"))
        {
        }
    }
}
