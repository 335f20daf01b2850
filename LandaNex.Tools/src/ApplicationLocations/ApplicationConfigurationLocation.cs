/*
 * Resolves where configuration files live. A "Configuration" folder is placed under the
 * installation's development "settings" directory when that directory exists, and under the
 * per-user local app data folder otherwise. The root is chosen on the first read of RootDirectory
 * and cached for the life of the instance. Each file property then builds a reference to a fixed
 * file name under that root, without checking that the file exists or creating it.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class ApplicationConfigurationLocation : IApplicationConfigurationLocation
    {
        public ApplicationConfigurationLocation([NotNull] IApplicationInstallationLocation installationLocation, [NotNull] ISpecialFolders specialFolders)
        {
            this.installationLocation = installationLocation ?? throw new ArgumentNullException("installationLocation");
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        public IDirectory RootDirectory
        {
            get
            {
                // The choice is made once. If the development directory appears or disappears
                // later, this instance keeps the root it picked first.
                if(rootDirectory == null)
                {
                    // Reading DevelopmentDirectory runs ApplicationInstallationLocation's
                    // create-or-delete step on first access, so Exists reflects that step.
                    // Example: with the install root at C:\App and C:\App\settings present, the
                    // root becomes C:\App\settings\Configuration. Otherwise it is
                    // <LocalAppData>\TelnoVik\LandaNex\Configuration.
                    IDirectory directory = installationLocation.DevelopmentDirectory.Exists ? installationLocation.DevelopmentDirectory : specialFolders.LocalAppDataDirectory;
                    // Only a reference is built here; the Configuration folder is not created on
                    // disk.
                    rootDirectory = directory.GetSubDirectory("Configuration");
                }
                return rootDirectory;
            }
        }

        public IFile AutomationSettingFile
        {
            get
            {
                // Every read returns a new file reference under the cached root, so callers should
                // not rely on reference identity between reads.
                return RootDirectory.GetFile("automation.setting");
            }
        }

        public IFile LandaNexCoreDLLSettingFile
        {
            get
            {
                return RootDirectory.GetFile("LandaNex.Core.dll.setting");
            }
        }

        public IFile ReportsSenderExeFormsFile
        {
            get
            {
                return RootDirectory.GetFile("ReportsSender.exe.forms");
            }
        }

        public IFile ReportsSenderExeSettingFile
        {
            get
            {
                return RootDirectory.GetFile("ReportsSender.exe.setting");
            }
        }

        public IFile ExportSettingFile
        {
            get
            {
                return RootDirectory.GetFile("export.setting");
            }
        }

        public IFile OperatorsSettingFile
        {
            get
            {
                return RootDirectory.GetFile("operators.setting");
            }
        }

        public IFile PrintSettingFile
        {
            get
            {
                return RootDirectory.GetFile("print.setting");
            }
        }

        public IFile ReportingApiSettingFile
        {
            get
            {
                return RootDirectory.GetFile("reporting.api.setting");
            }
        }

        /// <summary>
        /// Stays null until the first RootDirectory read, then holds the chosen folder.
        /// </summary>
        private IDirectory rootDirectory;
        private readonly IApplicationInstallationLocation installationLocation;
        private readonly ISpecialFolders specialFolders;
        private const string settingExtension = "setting";
    }
}
