/*
 * Values shared by the sender and the receiver of commands: the window message code and WParam
 * code that both sides must match, and process-name prefixes.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.AcceptCommandForm
{
    public class Constants
    {
        public const int WM_Accept_Command = 1238;
        public const int WParam_Accept_Command = 28051981;
        public const string ReportsSenderApp = "ReportsSender";
        public const string ConfiguratorApp = "Configurator";
        public const string DbSettingsApp = "DbSettings";
    }
}
