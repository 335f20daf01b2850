/*
 * Static, lazily built access points for the location objects. They are wired so that they share
 * one SpecialFolders instance and one installation location. Each public property constructs its
 * object on first read and keeps it in a static field for the rest of the process. The
 * configuration, logs and data locations all pull InstallationLocation through its property.
 * Reading any of them therefore also builds and caches the installation location.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;
using TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    [Obsolete("sidorov. Нужно постараться честно протащить зависимости во все классы, которая затрагивает эта фабрика")]
    public static class ApplicationLocation
    {
        public static IApplicationInstallationLocation InstallationLocation
        {
            [NotNull]
            get
            {
                // The ??= style pattern builds and stores the instance on the first read only;
                // later reads return the stored one.
                return installationLocation ?? (installationLocation = new ApplicationInstallationLocation(SpecialFolders));
            }
        }

        public static IApplicationConfigurationLocation ConfigurationLocation
        {
            [NotNull]
            get
            {
                // Shares the cached InstallationLocation and SpecialFolders with the other
                // locations, so all of them see the same development-directory decision.
                return configurationLocation ?? (configurationLocation = new ApplicationConfigurationLocation(InstallationLocation, SpecialFolders));
            }
        }

        public static IApplicationLogsLocation LogsLocation
        {
            [NotNull]
            get
            {
                return logsLocation ?? (logsLocation = new ApplicationLogsLocation(InstallationLocation, SpecialFolders));
            }
        }

        public static IApplicationDataDefaultLocation DataDefaultLocation
        {
            [NotNull]
            get
            {
                // The user-name provider chain is built fresh here. Because dataDefaultLocation is
                // cached, this happens once per process.
                return dataDefaultLocation ?? (dataDefaultLocation = new ApplicationDataDefaultLocation(InstallationLocation, LocationsSettingsXmlServiceSingleton.Instance, LandaNexUserNameProvider));
            }
        }

        private static ISpecialFolders SpecialFolders
        {
            get
            {
                return specialFolders ?? (specialFolders = new SpecialFolders(new OSVersionDetector(new OSInformation())));
            }
        }

        private static IKELiteUserNameProvider LandaNexUserNameProvider
        {
            get
            {
                // Not cached: each read constructs a new provider together with its user-name
                // provider and GUID generator.
                return new LandaNexUserNameProvider(new UserNameProvider(), new GuidGenerator(), InstallationLocation);
            }
        }

        private static IApplicationInstallationLocation installationLocation;
        private static IApplicationConfigurationLocation configurationLocation;
        private static IApplicationLogsLocation logsLocation;
        private static IApplicationDataDefaultLocation dataDefaultLocation;
        private static ISpecialFolders specialFolders;
    }
}
