/*
 * Defines a closed set of named Windows versions as static instances of a class with a private
 * constructor, so callers can compare them by reference. Each carries a major.minor Version,
 * except Unknown, whose Version is null. OSVersionDetector chooses among them by matching
 * major.minor.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.OS
{
    public class OSVersions
    {
        private OSVersions(string name, [CanBeNull] Version version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; private set; }

        [CanBeNull]
        public Version Version { get; private set; }

        /// <summary>
        /// Unknown's null Version is why OSVersionDetector.CurrentNotLessThan refuses it as an
        /// argument and checks for it before comparing versions.
        /// </summary>
        public static readonly OSVersions Unknown = new OSVersions("Unknown", null);
        public static readonly OSVersions Win2000 = new OSVersions("Windows2000", new Version(5, 0));
        public static readonly OSVersions WinXP = new OSVersions("WindowsXP", new Version(5, 1));
        public static readonly OSVersions Win2003 = new OSVersions("Windows2003", new Version(5, 2));
        public static readonly OSVersions WinVista = new OSVersions("WindowsVista", new Version(6, 0));
        public static readonly OSVersions Win7 = new OSVersions("Windows7", new Version(6, 1));
        public static readonly OSVersions Win8 = new OSVersions("Windows8", new Version(6, 2));
        public static readonly OSVersions Win8_1 = new OSVersions("Windows8.1", new Version(6, 3));
        public static readonly OSVersions Win10 = new OSVersions("Windows10", new Version(10, 0));
        public static readonly OSVersions HigherThenWin10 = new OSVersions("HigherThenWindows10", new Version(10, 1));
    }
}
