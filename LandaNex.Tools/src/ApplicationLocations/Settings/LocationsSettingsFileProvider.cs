/*
 * Points the XML settings machinery at locations.xml directly inside
 * <LocalAppData>\TelnoVik\LandaNex. Each read returns a new reference, and the file is neither
 * checked nor created here.
 */
using System;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.Settings
{
    public class LocationsSettingsFileProvider : IXmlSettingsFileProvider
    {
        public LocationsSettingsFileProvider([NotNull] ISpecialFolders specialFolders)
        {
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        public IFile SettingsFile
        {
            get
            {
                return specialFolders.LocalAppDataDirectory.GetFile("locations.xml");
            }
        }

        private readonly ISpecialFolders specialFolders;
    }
}
