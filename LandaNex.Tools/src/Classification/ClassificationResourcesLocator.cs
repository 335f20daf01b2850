/*
 * Resolves the classification resources directory from the application installation location,
 * reading the path on every call rather than storing it.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class ClassificationResourcesLocator : IClassificationResourcesLocator
    {
        private readonly IApplicationInstallationLocation installationLocation;

        public ClassificationResourcesLocator([NotNull] IApplicationInstallationLocation installationLocation)
        {
            this.installationLocation = installationLocation ?? throw new ArgumentNullException(nameof(installationLocation));
        }

        /// <summary>
        /// LocalClassificationResourcesManager uses this path to read version.txt, write updates,
        /// build the backup path and delete resources.
        /// </summary>
        public string GetClassificationResourcesRootDirectoryPath()
        {
            return installationLocation.ClassificationResourcesDirectory.GetPath();
        }
    }
}
