/*
 * Collects a description of the machine and installation once, at construction: machine id,
 * installed .NET Framework versions, database info, crypto provider and core versions, screens,
 * operating system, PDF reader and install path. CPU name, RAM size, uptime and memory use are
 * instead read on each request. GetEnvironmentInfo turns all of this into a multi-line text
 * report. Framework versions come from the registry: the setup key first, then its Wow6432Node
 * copy, then the IE user agent entries, stopping at the first source that yields any.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using log4net;
using Microsoft.Win32;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;
using TelnoVik.GARLENOR.LandaNex.Tools.PDF;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class UserEnvironment : IUserEnvironment
    {
        public UserEnvironment()
        {
            MachineId = new MachineIdGetter().GetMachineId();
            FrameworkVersions = GetFrameworkVersions();
            DatabaseInfo = new DatabaseInfoProvider().Get();
            // FrameworkVersions is sorted ascending, so the last element is the highest. With none
            // found, the value falls back to new Version(), which is 0.0.
            MaxFrameworkVersion = FrameworkVersions.Length == 0 ? new Version() : FrameworkVersions[FrameworkVersions.Length - 1];
            CryptoProviderVersion = new CryptoProVersionDetector().Version;
            LandaNexCoreVersion = LandaNexCore.CoreVersion;
            ScreensInformation = GetScreensInformation();
            OperatingSystem = new OSInformation();
            AcrobatReaderInformation = new AcrobatReader().Information;
            LandaNexInstallDirectoryPath = ApplicationLocation.InstallationLocation.RootDirectory.GetPath();
        }

        public string GetEnvironmentInfo()
        {
            var builder = new StringBuilder();

            builder.AppendLine("Директория установки Контур-Экстерн Лайта: " + LandaNexInstallDirectoryPath);
            builder.AppendLine(string.Format("Версия Контур-Экстерн Лайт: {0}", LandaNexCoreVersion));
            builder.AppendLine("Операционная система: " + OperatingSystem.FullInformation);

            builder.AppendLine(string.Format("Используемая версия .NET Framework: {0}", Environment.Version));
            builder.AppendLine("Установленные версии .NET Framework: [" + GetFrameworkVersionsString() + "]");

            builder.AppendLine(string.Format("Криптопровайдер: {0} {1}", CryptoProviderName, CryptoProviderVersion));
            builder.AppendLine("MachineId: " + MachineId);
            // Uptime is measured against the process start at call time, so each report shows a
            // fresh value.
            builder.AppendLine(string.Format("Время работы: {0}", DateTime.Now - Process.GetCurrentProcess().StartTime));
            builder.AppendLine("CPU: " + CPUName);
            builder.AppendLine(string.Format("RAM: {0} Мб", RAMCapacity));
            builder.AppendLine(string.Format("Использование памяти: {0}", SystemInformation.GetCurrentProcessMemoryUsage()));
            builder.AppendLine(DatabaseInfo.GetDescription());
            return builder.ToString();
        }
        
        public string GetFrameworkVersionsString()
        {
            // For example, versions 2.0.50727 and 4.0.30319 give ".NET 2.0.50727; .NET 4.0.30319".
            return string.Join("; ", FrameworkVersions.Select(version => string.Format(".NET {0}", version)).ToArray());
        }

        public string MachineId { get; private set; }

        public Version[] FrameworkVersions { get; private set; }

        public DatabaseInfo DatabaseInfo { get; private set; }

        public Version MaxFrameworkVersion { get; private set; }

        public string CryptoProviderName { get { return "Crypto Pro"; } }

        public Version CryptoProviderVersion { get; private set; }

        public Version LandaNexCoreVersion { get; private set; }

        public string CPUName { get { return SystemInformation.GetCPUName(); } }

        public double RAMCapacity { get { return SystemInformation.GetRAMMbytes(); } }

        public string ScreensInformation { get; private set; }

        public IOSInformation OperatingSystem { get; private set; }
        
        public string AcrobatReaderInformation { get; private set; }

        public string LandaNexInstallDirectoryPath { get; private set; }


        private string GetScreensInformation()
        {
            // Produces one bracketed entry per screen, such as "[Primary:True,
            // Resolution:1920x1080]", and joins the entries with spaces.
            var screens = (from screen in System.Windows.Forms.Screen.AllScreens
                           select string.Format("[Primary:{0}, Resolution:{1}x{2}]", screen.Primary, screen.Bounds.Size.Width, screen.Bounds.Size.Height)).ToArray();
            return string.Join(" ", screens);
        }
        
        private static Version[] GetFrameworkVersions()
        {
            var versions = GetFrameworkVersionsFromSetup(frameworkSetupRegistryPath);
            if(versions.Count == 0)
                versions = GetFrameworkVersionsFromSetup(frameworkSetupRegistryPathWow64);
            if(versions.Count == 0)
                versions = GetFrameworkVersionsFromIE();
            // Sort uses Version comparison, which orders by major, minor, build and revision.
            versions.Sort();
            return versions.ToArray();
        }

        private static List<Version> GetFrameworkVersionsFromSetup(string rootRegistryPath)
        {
            var versions = new List<Version>();
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(rootRegistryPath))
                {
                    if (key != null)
                    {
                        var subKeys = key.GetSubKeyNames();
                        // Each child key of the setup root is checked for a Version value in
                        // itself and in its Client and Full child keys, so one framework can add
                        // up to three entries. A missing key or value adds a null, which is
                        // filtered out below.
                        foreach (var subKey in subKeys)
                        {
                            versions.Add(ReadVersionParam(key, subKey));
                            versions.Add(ReadVersionParam(key, subKey + "\\Client"));
                            versions.Add(ReadVersionParam(key, subKey + "\\Full"));
                        }
                    }
                }
            }
            catch
            {
                // Any registry error is logged and swallowed, and the versions read before the
                // failure are still returned.
                log.Error("Ошибка при попытке получения версий .NET из " + rootRegistryPath);
            }
            // Distinct relies on Version value equality, so the same version found under both
            // Client and Full counts once.
            return versions.Where(v => v != null).Distinct().ToList();
        }

        /// <summary>
        /// Scans value names under the IE post-platform user agent key, where a name like ".NET CLR
        /// 2.0.50727" becomes version 2.0.50727. Registry errors here are not caught.
        /// </summary>
        private static List<Version> GetFrameworkVersionsFromIE()
        {
            var versions = new List<Version>();
            using (var key = Registry.LocalMachine.OpenSubKey(iePostPlatformKeyPath))
            {
                if (key != null)
                    foreach (var valueName in key.GetValueNames())
                        if (valueName.IndexOf(ieUserAgentClrString, StringComparison.Ordinal) != -1)
                        {
                            var version = ParseVersion(valueName.Replace(ieUserAgentClrString, ""));
                            if (version != null)
                                versions.Add(version);
                        }
            }
            return versions;
        }

        [CanBeNull]
        private static Version ReadVersionParam(RegistryKey registryKey, string subTree)
        {
            // Runs in two steps per lookup. A call with a sub path opens that key and recurses
            // with no sub path. The recursive call reads the Version value, or returns null if the
            // key could not be opened or has no such value.
            if (registryKey == null)
                return null;
            if (string.IsNullOrEmpty(subTree))
            {
                if (registryKey.GetValue(VersionParam) != null)
                    return ParseVersion(registryKey.GetValue(VersionParam).ToString());
                return null;
            }
            // The opened subkey is disposed only after the inner call has read its value.
            using (var subKey = registryKey.OpenSubKey(subTree))
                return ReadVersionParam(subKey, null);
        }

        [CanBeNull]
        private static Version ParseVersion(string versionStr)
        {
            // Text that Version cannot parse, such as "v4.0" or a lone "4" with no minor part,
            // gives null instead of an exception.
            try
            {
                return new Version(versionStr);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The first two paths differ only by the Wow6432Node segment, the registry view that
        /// 32-bit programs use on 64-bit Windows.
        /// </summary>
        private const string frameworkSetupRegistryPath = @"SOFTWARE\Microsoft\NET Framework Setup\NDP";
        private const string frameworkSetupRegistryPathWow64 = @"SOFTWARE\Wow6432Node\Microsoft\NET Framework Setup\NDP";
        private const string iePostPlatformKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings\5.0\User Agent\Post Platform";
        private const string VersionParam = "Version";
        private const string ieUserAgentClrString = ".NET CLR ";
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
