/*
 * Locates the Acrobat Reader executable through App Paths keys under HKEY_LOCAL_MACHINE and
 * reports its version details. The first TryFindExePath call searches the registry and caches the
 * outcome, including a null result or a failure. Later calls and both properties reuse that
 * outcome without reading the registry again.
 */
using System;
using System.Diagnostics;
using System.Text;

using log4net;

using Microsoft.Win32;

namespace TelnoVik.GARLENOR.LandaNex.Tools.PDF
{
    public class AcrobatReader : IAcrobatReader
    {
        public bool IsInstalled
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TryFindExePath());
            }
        }

        public string TryFindExePath()
        {
            try
            {
                // Returns the cached path after the first attempt. The finally block sets the flag
                // even when the search threw, so a failed search is not retried for this instance.
                if(isInitialized)
                    return exePath;

                using(var rootKey = Registry.LocalMachine)
                {
                    if (rootKey == null)
                        return null;
                    // Search order: the plain SOFTWARE view first, then WOW6432Node, and within
                    // each the AcroRd32.exe key before the Acrobat.exe key. The first non-null
                    // default value wins.
                    exePath = FindExePath(rootKey, ProcessorArchitecture.x86) ?? FindExePath(rootKey, ProcessorArchitecture.amd64);
                    return exePath;
                }
            }
            catch(Exception exception)
            {
                // Any exception is logged as a warning and reported as null, which IsInstalled and
                // Information treat as not installed.
                log.Warn("При попытке найти путь к исполняемому файлу Acrobat Reader возникла ошибка.", exception);
                return null;
            }
            finally
            {
                isInitialized = true;
            }
        }

        public string Information
        {
            get
            {
                var exePath = TryFindExePath();
                if(string.IsNullOrWhiteSpace(exePath))
                    return "Not installed";
                try
                {
                    // FileVersionInfo reads the version resource of the found file. A path whose
                    // file is gone ends in the catch.
                    var versionInfo = FileVersionInfo.GetVersionInfo(exePath);
                    return "ProductName: " + versionInfo.ProductName + ", ProductVersion: " + versionInfo.ProductVersion + ", FileVersion: " + versionInfo.FileVersion;
                }
                catch(Exception exception)
                {
                    log.Warn("При попытке узнать версию Acrobat Reader возникла ошибка.", exception);
                    return "ProductName: Unknown, ProductVersion: Unknown, FileVersion: Unknown";
                }
            }
        }

        [CanBeNull]
        private string FindExePath(RegistryKey registryRootKey, ProcessorArchitecture architecture)
        {
            return FindExePathFor(registryRootKey, architecture, pathToAcrobatReader)
                ?? FindExePathFor(registryRootKey, architecture, pathToAcrobatReaderNew);
        }

        [CanBeNull]
        private string FindExePathFor(RegistryKey registryRootKey, ProcessorArchitecture architecture, string path)
        {
            using(var registryKey = registryRootKey.OpenSubKey(GetRegistrySubKey(architecture, path)))
            {
                // The key's unnamed default value holds the path. A missing key or value yields
                // null, which lets the caller try the next candidate.
                return registryKey?.GetValue(string.Empty)?.ToString();
            }
        }

        private string GetRegistrySubKey(ProcessorArchitecture architecture, string path)
        {
            // Example: amd64 with pathToAcrobatReader gives
            // SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe. x86
            // gives the same path without WOW6432Node.
            var sb = new StringBuilder(@"SOFTWARE\");
            if (architecture == ProcessorArchitecture.amd64)
                sb.Append(@"WOW6432Node\");
            sb.Append(path);
            return sb.ToString();
        }

        private static readonly ILog log = LogManager.GetLogger(string.Empty);
        private bool isInitialized;
        private string exePath;
        private const string pathToAcrobatReader = @"Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe";
        private const string pathToAcrobatReaderNew = @"Microsoft\Windows\CurrentVersion\App Paths\Acrobat.exe";

        private enum ProcessorArchitecture
        {
            x86,
            amd64
        }
    }
}
