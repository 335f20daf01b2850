/*
 * Launches Internet Explorer from the 32-bit Program Files folder to open a URL. Each attempt is
 * logged, and any failure is logged and swallowed, so callers never see an exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class IEWrapper
    {
        /// <summary>
        /// Computed once, when the type is initialised. If the ProgramFiles(x86) variable is
        /// absent, the regular Program Files folder is used.
        /// </summary>
        private static readonly string iePath = Path.Combine(GetProgramFilesX86Path(), @"Internet Explorer\iexplore.exe");
        private static readonly ILog logger = LogManager.GetLogger("Command");

        public static void TryOpen(Uri uri)
        {
            TryOpen((uri == null) ? null : uri.ToString());
        }

        public static void TryOpen(string url)
        {
            try
            {
                logger.Info("Staring Internet Explorer from '" + iePath + "' for '" + url + "'");
                // A null or empty URL, including a null Uri passed through the other overload, is
                // only logged and starts no process.
                if (!string.IsNullOrEmpty(url))
                    Process.Start(iePath, url);
            }
            catch (Exception e)
            {
                logger.Error("Error while starting Internet Explorer", e);
            }
        }

        private static string GetProgramFilesX86Path()
        {
            return Environment.GetEnvironmentVariable("ProgramFiles(x86)") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }
    }
}
