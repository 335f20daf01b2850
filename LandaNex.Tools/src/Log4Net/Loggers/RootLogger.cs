/*
 * Logger over LogManager.GetLogger with an empty name, forwarding every call through LoggerBase.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    public class RootLogger : LoggerBase, IRootLogger
    {
        public RootLogger()
            : base(LogManager.GetLogger(""))
        {
        }
    }
}
