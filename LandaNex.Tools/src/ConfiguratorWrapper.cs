/*
 * Starts ReportsSender.exe from the directory of this assembly with a mode switch. The switch is
 * /Configurator, or /CreateAccount either bare or followed by server, login, password and
 * certificate arguments, each quoted and escaped.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class ConfiguratorWrapper : ProcessWrapper.ProcessWrapper
    {
        public ConfiguratorWrapper()
            : base(Path.Combine(Path.GetDirectoryName(Assembly.GetAssembly(typeof(ConfiguratorWrapper)).Location), "ReportsSender.exe"))
        {
        }

        public void Run(bool wait)
        {
            Run("/Configurator", wait);
        }

        public bool GoCreateAccount(string serverName, string login, string password, string certificateName)
        {
            var sb = new StringBuilder();
            sb.Append("/CreateAccount ");
            sb.Append("-serverName:\"" + EscapeQuotedValue(serverName) + "\" ");
            sb.Append("-login:\"" + EscapeQuotedValue(login) + "\" ");
            sb.Append("-password:\"" + EscapeQuotedValue(password) + "\" ");
            sb.Append("-certificateName:\"" + EscapeQuotedValue(certificateName) + "\"");
            // Success means RunSafely returned 0.
            return RunSafely(sb.ToString(), true) == 0;
        }

        public void GoCreateAccount()
        {
            Run("/CreateAccount", false);
        }

        private static string EscapeQuotedValue(string value)
        {
            // Null becomes an empty quoted value.
            if (value == null)
                return string.Empty;
            // Backslashes before a quote are doubled and the quote is escaped. Trailing
            // backslashes are doubled so they cannot escape the closing quote the caller adds. For
            // example, a\"b becomes a\\\"b and c:\dir\ becomes c:\dir\\.
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }
    }
}
