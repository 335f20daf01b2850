/*
 * Configures log4net at most once per config path, from a customLog4net section in the assembly's
 * ".config" file. The constructor checks that the file exists and has not been handled. It then
 * rewrites the section as a log4net element, with {logs} replaced by the logs directory, and
 * passes it to XmlConfigurator. The path is remembered even when no section is found. GetLogFile
 * returns the file and encoding of a matching FileAppender, or else falls back to a file in the
 * logs directory with RussianEncodings.Enc1251.
 */
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using LandaNex.Common.Tools.IO;
using LandaNex.Common.Tools.Misc;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Util;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using File = TelnoVik.GARLENOR.Core.File;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net
{
    public class Log4netInitializer
    {
        public Log4netInitializer(Assembly assembly)
            : this(assembly.Location + ".config")
        {
        }

        private Log4netInitializer(string configFileName)
        {
            // initializedConfigs is static, so constructing again for the same assembly does
            // nothing except set QuietMode.
            if (System.IO.File.Exists(configFileName) && !initializedConfigs.Contains(configFileName))
            {
                var configuration = FindConfiguration(configFileName);
                if (configuration != null)
                    XmlConfigurator.Configure(configuration);
                initializedConfigs.Add(configFileName);
            }
            // Set on every construction, which silences log4net's internal diagnostics even when
            // no configuration was applied.
            LogLog.QuietMode = true;
        }

        public static void GetLogFile(string logName, string defaultLogFileName, out File logFile, out Encoding encoding)
        {
            foreach (var appender in LogManager.GetRepository().GetAppenders())
            {
                // Only an appender whose name matches and that is a FileAppender counts; a
                // matching name on another appender type is skipped.
                if (appender.Name == logName && appender is FileAppender)
                {
                    var fileAppender = (FileAppender) appender;
                    logFile = new File(fileAppender.File);
                    encoding = fileAppender.Encoding;
                    return;
                }
            }
            var logsDirectory = GetLogsDirectory();
            logFile = new File(logsDirectory.GetFile(defaultLogFileName, false).GetPath());
            encoding = RussianEncodings.Enc1251;
        }

        private XmlElement FindConfiguration(string configFileName)
        {
            var path = GetLogsDirectory().GetPath();

            var xmlDocument = new XmlDocument();
            xmlDocument.Load(configFileName);

            var nodes = xmlDocument.SelectNodes("configuration/customLog4net");
            if (nodes == null || nodes.Count == 0)
                return null;

            // Every occurrence of "customLog4net" in the section text is renamed, and backslashes
            // in the logs path become forward slashes, so C:\Logs is inserted as C:/Logs.
            var xmlLog4Net = nodes[0].OuterXml.Replace("customLog4net", "log4net").Replace("{logs}", path.Replace("\\", "/") ?? "");
            // The same XmlDocument is reused: loading the rewritten text replaces the config
            // file's content, and its root is then the log4net element.
            xmlDocument.LoadXml(xmlLog4Net);
            return xmlDocument.DocumentElement;
        }

        private static IDirectory GetLogsDirectory()
        {
            return ApplicationLocation.LogsLocation.RootDirectory;
        }

        private static readonly StringCollection initializedConfigs = new StringCollection();
    }
}
