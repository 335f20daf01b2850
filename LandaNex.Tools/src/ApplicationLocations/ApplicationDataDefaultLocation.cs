/*
 * Picks the default data folder. It is "Data" under the development directory when that directory
 * exists, and otherwise the folder named in the stored locations settings. The root is resolved
 * once, created on disk and cached. The database file and the backups and temp folders are derived
 * from it. The database file name embeds the current user name from the injected provider, so
 * different user names map to different database files in the same folder.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class ApplicationDataDefaultLocation : IApplicationDataDefaultLocation
    {
        public ApplicationDataDefaultLocation
            ([NotNull] IApplicationInstallationLocation installationLocation,
             [NotNull] IXmlSettingsService<LocationsSettings> locationsSettingsService,
             [NotNull] IKELiteUserNameProvider landaNexUserNameProvider)
        {
            this.installationLocation = installationLocation ?? throw new ArgumentNullException("installationLocation");
            this.locationsSettingsService = locationsSettingsService ?? throw new ArgumentNullException("locationsSettingsService");
            this.landaNexUserNameProvider = landaNexUserNameProvider ?? throw new ArgumentNullException("landaNexUserNameProvider");
        }

        public IDirectory RootDirectory
        {
            get
            {
                if(rootDirectory == null)
                {
                    // The settings service is queried only when the development directory is
                    // absent, and only on this first read. DataDirectory expands environment
                    // variables in the stored path.
                    rootDirectory = installationLocation.DevelopmentDirectory.Exists
                                        ? installationLocation.DevelopmentDirectory.GetSubDirectory("Data")
                                        : locationsSettingsService.Get().DataDirectory;
                    // Only the root is created here; the backups and TempFiles subfolders are
                    // returned as references and may not exist yet.
                    rootDirectory.Create();
                }
                return rootDirectory;
            }
        }

        public IFile DatabaseFile
        {
            get
            {
                // The name is read on every access and is not cached. Example: for a provider name
                // of "user1", the file is RSBase_user1.sdf in the root.
                return RootDirectory.GetFile("RSBase_" + landaNexUserNameProvider.Name + ".sdf");
            }
        }

        public IDirectory BackupsDirectory
        {
            get
            {
                return RootDirectory.GetSubDirectory("backups");
            }
        }

        public IDirectory TempFilesDirectory
        {
            get
            {
                return RootDirectory.GetSubDirectory("TempFiles");
            }
        }

        private IDirectory rootDirectory;
        private readonly IApplicationInstallationLocation installationLocation;
        private readonly IXmlSettingsService<LocationsSettings> locationsSettingsService;
        private readonly IKELiteUserNameProvider landaNexUserNameProvider;
    }
}
