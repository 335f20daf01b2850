/*
 * Maps the system's version and platform to one of the OSVersions instances once, at construction,
 * and answers "is" and "at least" queries against it. The shared Instance is built at type
 * initialization from a new OSInformation, so first touching it reads the OS version, possibly
 * through WMI.
 */
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Tools.OS
{
    public class OSVersionDetector : IOSVersionDetector
    {
        [NotNull]
        public static readonly IOSVersionDetector Instance = new OSVersionDetector(new OSInformation());

        public OSVersionDetector(IOSInformation osInformation)
            : this(osInformation.Version, osInformation.Platform)
        {}

        internal OSVersionDetector([NotNull] Version version, PlatformID platformId)
        {
            this.platformId = platformId;
            this.osVersion = DetectOSVersion(version);
        }

        public bool Is(OSVersions version)
        {
            // Reference comparison works because the only OSVersions instances are that class's
            // static fields.
            return ReferenceEquals(osVersion, version);
        }

        public bool CurrentNotLessThan(OSVersions version)
        {
            if(ReferenceEquals(version, OSVersions.Unknown))
                throw new ArgumentException("Нельзя сравнить данную ОС с ОС, чья версия неизвестна", "version");
            // Example: a current Win7 (6.1) checked against WinVista (6.0) returns true. An
            // Unknown current system returns false for every argument.
            return !ReferenceEquals(osVersion, OSVersions.Unknown) && osVersion.Version >= version.Version;
        }

        private OSVersions DetectOSVersion([CanBeNull] Version version)
        {
            // Non-NT platforms and a null version both map to Unknown.
            if(version == null || platformId != PlatformID.Win32NT)
                return OSVersions.Unknown;
            // A version with major at least 10 and minor at least 1, such as 10.1, maps here. 10.0
            // goes to the lookup below and matches Win10.
            if(version.Major >= 10 && version.Minor >= 1)
                return OSVersions.HigherThenWin10;
            // Dropping build and revision lets 6.1.7601 match Win7's 6.1. A version with no
            // matching entry gives Unknown.
            var majorMinorOSVersion = new Version(version.Major, version.Minor);
            return versions.FirstOrDefault(v => v.Version == majorMinorOSVersion) ?? OSVersions.Unknown;
        }

        private readonly PlatformID platformId;
        private readonly OSVersions osVersion;

        private readonly OSVersions[] versions = new[]
            {
                OSVersions.Win10, OSVersions.Win8_1, OSVersions.Win8, OSVersions.Win7,
                OSVersions.WinVista,
                OSVersions.Win2003, OSVersions.WinXP, OSVersions.Win2000,
            };
    }
}
