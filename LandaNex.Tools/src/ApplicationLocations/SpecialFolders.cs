/*
 * Builds system folder paths as unexpanded environment-variable templates. Vista-style variables
 * are used on Vista or later, and older profile-based paths are used otherwise. The *Path
 * properties return those templates, and EnvironmentVariablesCollapser matches paths against them.
 * The Directory properties expand the templates with Environment.ExpandEnvironmentVariables on
 * every read, and nothing is created on disk.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;
using Directory = LandaNex.Common.Tools.IO.Directory;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class SpecialFolders : ISpecialFolders
    {
        public SpecialFolders([NotNull] IOSVersionDetector osVersionDetector)
        {
            this.osVersionDetector = osVersionDetector ?? throw new ArgumentNullException("osVersionDetector");
        }

        public string SystemLocalAppDataPath
        {
            get
            {
                if(IsVistaOrHigher)
                    return "%LocalAppData%";
                // Example before Vista: the result is %USERPROFILE%\Local Settings\Application
                // Data.
                return Path.Combine("%USERPROFILE%", "Local Settings", ApplicationData);
            }
        }

        public string LocalAppDataDirectoryPath
        {
            get
            {
                // Example on Vista or later: the result is %LocalAppData%\TelnoVik\LandaNex, still
                // unexpanded.
                return Path.Combine(SystemLocalAppDataPath, TelnoVikDirectoryName, LandaNexDirectoryName);
            }
        }

        public IDirectory LocalAppDataDirectory
        {
            get
            {
                // Expansion happens on each read, so a changed environment gives a different
                // folder, and each read returns a new object.
                return new Directory(Environment.ExpandEnvironmentVariables(LocalAppDataDirectoryPath));
            }
        }

        public string SystemAppDataPath
        {
            get
            {
                if(IsVistaOrHigher)
                    return "%AppData%";
                return Path.Combine("%USERPROFILE%", ApplicationData);
            }
        }

        public string SystemProgramDataPath
        {
            get
            {
                if(IsVistaOrHigher)
                    return "%ProgramData%";
                // Example before Vista: the result is %ALLUSERSPROFILE%\Application Data.
                return Path.Combine("%ALLUSERSPROFILE%", ApplicationData);
            }
        }

        public string ProgramDataDirectoryPath
        {
            get
            {
                return Path.Combine(SystemProgramDataPath, TelnoVikDirectoryName, LandaNexDirectoryName);
            }
        }

        public IDirectory ProgramDataDirectory
        {
            get
            {
                return new Directory(Environment.ExpandEnvironmentVariables(ProgramDataDirectoryPath));
            }
        }

        private bool IsVistaOrHigher
        {
            get
            {
                // The OS version check is asked again on every property read; nothing is cached
                // here.
                return osVersionDetector.CurrentNotLessThan(OSVersions.WinVista);
            }
        }

        private readonly IOSVersionDetector osVersionDetector;

        private const string TelnoVikDirectoryName = "TelnoVik";
        private const string LandaNexDirectoryName = "LandaNex";
        private const string ApplicationData = "Application Data";
    }
}
