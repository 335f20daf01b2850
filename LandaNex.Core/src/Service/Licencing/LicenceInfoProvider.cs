/*
 * Provides the licence read from the installation's licence file, loading it on the first request.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

#pragma warning disable 436
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    [UsedImplicitly]
    public class LicenceInfoProvider : ILicenceInfoProvider
    {
        public LicenceInfoProvider([NotNull] IApplicationInstallationLocation installationLocation)
        {
            if(installationLocation == null)
                throw new System.ArgumentNullException(nameof(installationLocation));
            this.installationLocation = installationLocation;
        }

        public ILicenceInfo GetLicenceInfo()
        {
            // Caches whatever the gatherer returns, including the default licence after a missing
            // or unreadable file, so later calls reuse it without reading the file again.
            return licenceInfo ?? (licenceInfo = new FileLicenceInfoGatherer(installationLocation.LicenceFile.GetPath()).Get());
        }

        private ILicenceInfo licenceInfo;
        private readonly IApplicationInstallationLocation installationLocation;
    }
}
