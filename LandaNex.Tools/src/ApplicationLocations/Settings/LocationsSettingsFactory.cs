/*
 * Builds a default LocationsSettings instance whose data folder path comes from the injected
 * default value provider. Each Create call returns a new object, and the provider's value is read
 * at the moment of that call.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    public class LocationsSettingsFactory : IXmlSettingsFactory<LocationsSettings>
    {
        public LocationsSettingsFactory([NotNull] ILocationsSettingsPropertyDefaultValueProvider defaultValueProvider)
        {
            this.defaultValueProvider = defaultValueProvider ?? throw new ArgumentNullException("defaultValueProvider");
        }

        public LocationsSettings Create()
        {
            return new LocationsSettings
                {
                    DataDirectoryPath = defaultValueProvider.DataDirectoryPath
                };
        }

        private readonly ILocationsSettingsPropertyDefaultValueProvider defaultValueProvider;
    }
}
