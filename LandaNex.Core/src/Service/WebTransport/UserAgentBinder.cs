/*
 * Sets a User-Agent on outgoing requests, built from the operating system, the current culture,
 * the product name, the core version and the framework versions.
 */
using System;
using System.Net;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class UserAgentBinder : IUserAgentBinder
    {
        public void SetUserAgentOf(WebRequest webRequest)
        {
            try
            {
                // The string is kept in a static field, so it is built once and shared by every
                // instance.
                if(userAgent == null)
                    userAgent = GetUserAgentString();
                // HttpWebRequest rejects User-Agent through its Headers collection, so its
                // property is used instead; other request types get the header directly.
                if(webRequest is HttpWebRequest)
                    ((HttpWebRequest) webRequest).UserAgent = userAgent;
                else
                    webRequest.Headers.Set("User-Agent", userAgent);
            }
            catch(Exception e)
            {
                // Failures are only logged, so the request goes out without a User-Agent instead
                // of failing.
                log.Error("Ошибка при формировании User-Agent", e);
            }
        }

        private string GetUserAgentString()
        {
            IUserEnvironment userEnvironment = new UserEnvironment();
            // Example shape: "Mozilla/4.0 (Windows 10 Pro; ru-RU) LandaNex/<core version>
            // (<framework versions>)".
            return string.Format("Mozilla/4.0 ({0}; {1}) {2}/{3} ({4})",
                                 GetFormattedOSVersionName(userEnvironment.OperatingSystem),
                                 System.Globalization.CultureInfo.CurrentCulture.Name,
                                 LandaNexProductName,
                                 userEnvironment.LandaNexCoreVersion,
                                 userEnvironment.GetFrameworkVersionsString());
        }

        private string GetFormattedOSVersionName(TelnoVik.GARLENOR.LandaNex.Tools.OS.IOSInformation operatingSystem)
        {
            if(operatingSystem == null || String.IsNullOrEmpty(operatingSystem.CoreInformation))
                return "OS Unknown";

            // For example, "Microsoft Windows 7 Service Pack 1" becomes "Windows 7 SP 1".
            return operatingSystem.CoreInformation.Replace("Microsoft", string.Empty)
                                  .Replace("Service Pack", "SP").Trim();
        }

        private static string userAgent;
        private static readonly ILog log = LogManager.GetLogger("");
        private const string LandaNexProductName = "LandaNex";
    }
}
