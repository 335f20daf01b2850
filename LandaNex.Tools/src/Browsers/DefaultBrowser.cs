/*
 * Opens a URL with the operating system's default handler through Process.Start and reports the
 * outcome as a BrowserOpeningResult instead of throwing. Every failure, including a blank URL,
 * comes back in OpeningException and is logged.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Browsers
{
    using System;
    using System.Diagnostics;

    using log4net;

    public class DefaultBrowser : IBrowser
    {
        private static readonly ILog logger = LogManager.GetLogger("Command");
        public BrowserOpeningResult TryOpen(Uri uri)
        {
            // A null Uri becomes a null string, which the string overload reports as a failed
            // opening.
            return TryOpen(uri?.ToString());
        }

        public BrowserOpeningResult TryOpen(string url)
        {
            try
            {
                logger.Info("Staring default browser for '" + url + "'");
                return string.IsNullOrWhiteSpace(url)
                           ? new BrowserOpeningResult { OpeningException = new Exception("URL value is null or whitespace") }
                           : new BrowserOpeningResult { BrowserName = Open(url) };
            }
            catch(Exception e)
            {
                logger.Error("Error while starting default browser", e);
                return new BrowserOpeningResult { OpeningException = e };
            }
        }

        public string Open(string url)
        {
            // Process.Start returns null when it starts no new process, so a successful result can
            // still carry a null BrowserName.
            return Process.Start(url)?.ProcessName;
        }
    }

    public class BrowserOpeningResult
    {
        public string BrowserName { get; set; }

        public Exception OpeningException { get; set; }
    }
}
