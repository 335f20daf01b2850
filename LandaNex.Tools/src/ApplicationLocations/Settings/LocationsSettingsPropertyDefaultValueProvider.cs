/*
 * Derives the default data directory as a Data subfolder of the program-data directory taken from
 * ISpecialFolders.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    public class LocationsSettingsPropertyDefaultValueProvider : ILocationsSettingsPropertyDefaultValueProvider
    {
        public LocationsSettingsPropertyDefaultValueProvider([NotNull] ISpecialFolders specialFolders)
        {
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        /// <summary>
        /// Recomputed on each read, so it follows the current ProgramDataDirectoryPath; for a
        /// program-data path P the result is P\Data.
        /// </summary>
        public string DataDirectoryPath { get { return Path.Combine(specialFolders.ProgramDataDirectoryPath, "Data"); } }

        private readonly ISpecialFolders specialFolders;
    }
}
