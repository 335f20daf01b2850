/*
 * Reports facts about the running Windows system by mixing Environment.OSVersion with values read
 * through WMI queries against Win32_OperatingSystem. Caption, FullInformation and CoreInformation
 * are computed once and cached in fields. Version is cached too, unless a version delegate is
 * injected, in which case the delegate is called on each read. CoreInformation and FullInformation
 * are built from Version and ServicePack, and IsSupportSHA256 decides from Version and the parsed
 * service pack number. The internal constructor lets a caller substitute the OperatingSystem value
 * and the sources of the version and service pack.
 */
using System;
using System.Linq;
using System.Management;
using System.Text;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools.OS
{
    public class OSInformation : IOSInformation
    {
        public OSInformation()
            : this(System.Environment.OSVersion, null, null)
        {}

        /// <summary>
        /// A null delegate means the real source is used: WMI with an Environment fallback for
        /// Version, and OperatingSystem.ServicePack for ServicePack.
        /// </summary>
        internal OSInformation([NotNull] OperatingSystem operatingSystem, [CanBeNull] Func<Version> versionFunc, [CanBeNull] Func<string> servicePackFunc)
        {
            OperatingSystem = operatingSystem;
            VersionFunc = versionFunc;
            ServicePackFunc = servicePackFunc;
        }

        public PlatformID Platform
        {
            get { return OperatingSystem.Platform; }
        }

        public int ProcessorArchitecture
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this gives 32 or 64
            // for the current process.
            get { return IntPtr.Size * 8; }
        }

        [NotNull]
        public string Caption
        {
            // A failed WMI query yields "Unknown", which is cached like any other caption.
            get { return caption ?? (caption = GetWMIValueOrUnknown(osWMITarget, "Caption")); }
        }

        [NotNull]
        public Version Version
        {
            get
            {
                // An injected delegate is called on every read, and its non-null result replaces
                // the cached value. A null result falls through to the WMI path below.
                if (VersionFunc != null)
                    version = VersionFunc();
                if(version != null)
                    return version;
                try
                {
                    // WMI returns a string such as "6.1.7601", which new Version parses. A failed
                    // query or an unparsable string lands in the catch.
                    this.version = new Version(GetWMIValue(osWMITarget, "Version"));
                }
                catch
                {
                    // The log message runs the WMI query a second time just to show the raw value.
                    log.Error("Ошибка при извлечении версии ядра операционной системы через WMIProvider. Вернулось значение: " + GetWMIValueOrUnknown(osWMITarget, "Version"));
                    // Falls back to Environment.OSVersion's version, which is then cached for
                    // later reads.
                    version = OperatingSystem.Version;
                }
                return version;
            }
        }

        [CanBeNull]
        public string ServicePack
        {
            get
            {
                // Not cached: each read asks the delegate or OperatingSystem again.
                if (ServicePackFunc == null)
                    return OperatingSystem.ServicePack;
                return ServicePackFunc();
            }
        }

        [NotNull]
        public string FullInformation
        {
            get
            {
                // Example: a caption C, a 64-bit process and core text K give "C 64-разрядная
                // (K)". Reading this also computes and caches Caption and CoreInformation.
                return fullInformation ?? (fullInformation = string.Format("{0} {1}-разрядная ({2})", Caption, ProcessorArchitecture, CoreInformation));
            }
        }

        [NotNull]
        public string CoreInformation
        {
            get
            {
                if(coreInformation == null)
                {
                    // Example: VersionString "Microsoft Windows NT 6.1.7601 Service Pack 1" with
                    // version 6.1.7601 puts the substring "6.1.7601" at index 21. The prefix
                    // "Microsoft Windows NT " is kept, and the WMI-based Version and the
                    // ServicePack are appended after it.
                    var wholeString = OperatingSystem.VersionString;
                    var substring = OperatingSystem.Version.ToString(3);
                    var indexOfVersion = wholeString.IndexOf(substring, StringComparison.Ordinal);
                    // When the three-part version is absent, the full VersionString is returned
                    // without being cached, so the search and the error log repeat on every read.
                    if(indexOfVersion == -1)
                    {
                        log.Error("Ожидалось, что значение версии (" + substring + ") будет содержаться в строке описания ядра ОС (" + wholeString + ")");
                        return OperatingSystem.VersionString;
                    }
                    var sb = new StringBuilder(wholeString.Substring(0, indexOfVersion));
                    sb.Append($"{Version} {ServicePack}");
                    coreInformation = sb.ToString();
                }
                return coreInformation;
            }
        }

        public bool IsSupportSHA256
        {
            get
            {
                var osVersion = Version;
                var spString = ServicePack;
                var xpSp3Version = new Version(5, 1);
                var xp64Sp2Version = new Version(5, 2);
                int spVersion;
                try
                {
                    // Split() with no arguments splits on whitespace and takes the third token, so
                    // "Service Pack 3" gives 3. Null or empty gives 0. Too few tokens or a
                    // non-number throw into the catch, which also gives 0.
                    spVersion = !string.IsNullOrEmpty(spString) ? Int32.Parse(spString.Split().ElementAt(2)) : 0;
                }
                catch
                {
                    log.Error("Ошибка при определении версии service pack'a. Входное значение: " + spString);
                    spVersion = 0;
                }
                // A build number makes a version greater than its bare major.minor (5.1.2600 >
                // 5.1), so only versions whose major.minor is below 5.1 return false here.
                if(osVersion < xpSp3Version)
                    return false;
                // Major.minor 5.1 needs service pack 3 or later, and 5.2 needs 2 or later. Every
                // other version at or above 5.1 reaches the final true.
                if(osVersion.Major == xpSp3Version.Major && osVersion.Minor == xpSp3Version.Minor)
                    return spVersion > 2;
                if(osVersion.Major == xp64Sp2Version.Major && osVersion.Minor == xp64Sp2Version.Minor)
                    return spVersion > 1;
                return true;
            }
        }

        private string GetWMIValueOrUnknown(string wmiTarget, string propertyName)
        {
            return GetWMIValueOrDefault(wmiTarget, propertyName, unknown);
        }

        private string GetWMIValueOrDefault(string wmiTarget, string propertyName, string defaultValue)
        {
            try
            {
                return GetWMIValue(wmiTarget, propertyName);
            }
            catch
            {
                return defaultValue;
            }
        }

        private string GetWMIValue([NotNull] string wmiTarget, [NotNull] string propertyName)
        {
            // Builds a query such as "select Caption from Win32_OperatingSystem" by concatenation
            // and returns the first object's property as a string. No results make First throw,
            // and a null property value throws at ToString; both callers catch these.
            var searcher = new ManagementObjectSearcher(new ObjectQuery("select " + propertyName + " from " + wmiTarget));
            return searcher.Get().OfType<ManagementObject>().Select(x => x.GetPropertyValue(propertyName)).First().ToString();
        }

        [NotNull]
        private OperatingSystem OperatingSystem { get; }

        [CanBeNull]
        private Func<Version> VersionFunc { get; }

        [CanBeNull]
        private Func<string> ServicePackFunc { get; }

        private const string osWMITarget = "Win32_OperatingSystem";
        private const string processorWMITarget = "Win32_Processor";
        private const string unknown = "Unknown";
        private static readonly ILog log = LogManager.GetLogger(string.Empty);
        /// <summary>
        /// caption, fullInformation and coreInformation stay null until first read and are not
        /// refreshed afterwards. version is replaced only by an injected delegate's non-null
        /// result.
        /// </summary>
        private string caption;
        private Version version;
        private string fullInformation;
        private string coreInformation;
    }
}
