/*
 * Resolves the logs folder the same way configuration is resolved. It is "Logs" under the
 * development "settings" directory when that directory exists, and otherwise under
 * <LocalAppData>\TelnoVik\LandaNex. The result is computed on first read and cached, and the
 * folder is not created here.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class ApplicationLogsLocation : IApplicationLogsLocation
    {
        public ApplicationLogsLocation([NotNull] IApplicationInstallationLocation installationLocation, [NotNull] ISpecialFolders specialFolders)
        {
            this.installationLocation = installationLocation ?? throw new ArgumentNullException("installationLocation");
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        public IDirectory RootDirectory
        {
            get
            {
                if(rootDirectory == null)
                {
                    // Reading DevelopmentDirectory performs the installation location's
                    // create-or-delete step first, so Exists reflects it.
                    IDirectory directory = installationLocation.DevelopmentDirectory.Exists ? installationLocation.DevelopmentDirectory : specialFolders.LocalAppDataDirectory;
                    rootDirectory = directory.GetSubDirectory("Logs");
                }
                return rootDirectory;
            }
        }

        private IDirectory rootDirectory;
        private readonly IApplicationInstallationLocation installationLocation;
        private readonly ISpecialFolders specialFolders;
    }
}
