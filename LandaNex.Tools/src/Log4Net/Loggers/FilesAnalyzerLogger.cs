/*
 * Logger bound to the log4net logger named "FilesAnalyzer"; all of its logging methods come from
 * LoggerBase.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers
{
    public class FilesAnalyzerLogger : LoggerBase, IFilesAnalyzerLogger
    {
        public FilesAnalyzerLogger()
            : base(LogManager.GetLogger("FilesAnalyzer"))
        {
        }
    }
}
