/*
 * Builds one process-wide XML settings service for LocationsSettings on first use, wiring the
 * special folders, the default value provider, the file provider, the factory and the fixer by
 * hand. The service adds settings fixing, saving on get and caching.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;
using TelnoVik.GARLENOR.LandaNex.Tools.OS;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    [Obsolete("petrov. Нужно постараться честно протащить зависимости во все классы, которая затрагивает эта фабрика")]
    public static class LocationsSettingsXmlServiceSingleton
    {
        public static IXmlSettingsService<LocationsSettings> Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from building a second service after another
                // thread has already created one.
                if(instance == null)
                {
                    lock(lockObject)
                    {
                        if(instance == null)
                            instance = CreateService();
                    }
                }
                return instance;
            }
        }

        private static IXmlSettingsService<LocationsSettings> CreateService()
        {
            // One SpecialFolders object is shared by the file provider, the default value provider
            // and the environment-variable collapser, and the fixer and the factory receive the
            // same default value provider.
            var specialFolders = new SpecialFolders(new OSVersionDetector(new OSInformation()));
            var defaultValueProvider = new LocationsSettingsPropertyDefaultValueProvider(specialFolders);
            return new XmlSettingsServiceBuilder<LocationsSettings>(new XmlSettingsManager<LocationsSettings>(), new RootLogger())
                   .NextXmlSettingsService(new LocationsSettingsFileProvider(specialFolders), new LocationsSettingsFactory(defaultValueProvider))
                   .WithSettingsFixing(new LocationsSettingsFixer(defaultValueProvider, new EnvironmentVariablesCollapser(specialFolders)))
                   .WithSavingOnGet()
                   .WithCaching()
                   .Build();
        }

        private static IXmlSettingsService<LocationsSettings> instance;
        private static readonly object lockObject = new object();
    }
}
