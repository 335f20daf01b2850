/*
 * Locates the installed program folder as the directory holding the assembly that contains this
 * class. It derives fixed documentation, format, licence and local information paths under that
 * folder. The root and the development directory are each computed on first access and cached. The
 * configuration, logs and data locations test DevelopmentDirectory.Exists. That read is what
 * triggers the create-or-delete step, so the step has already run when the test is made.
 */
using System;
using System.IO;
using System.Reflection;
using JetBrains.Annotations;
using LandaNex.Common.Tools.IO;
using Directory = LandaNex.Common.Tools.IO.Directory;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class ApplicationInstallationLocation : IApplicationInstallationLocation
    {
        public ApplicationInstallationLocation([NotNull] ISpecialFolders specialFolders)
        {
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        public IDirectory RootDirectory
        {
            get
            {
                if(rootDirectory == null)
                {
                    // Location is the full path of the loaded assembly file, and GetDirectoryName
                    // strips the file name. Example: C:\App\LandaNex.Tools.dll gives C:\App.
                    string rootDirectoryPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(ApplicationInstallationLocation)).Location);
                    rootDirectory = new Directory(rootDirectoryPath);
                }
                return rootDirectory;
            }
        }

        public IFile UserGuideFile
        {
            get
            {
                // The path is built as doc\UserGuide.chm under the root; existence is not checked.
                return RootDirectory.GetSubDirectory("doc").GetFile("UserGuide.chm");
            }
        }

        public IDirectory ClassificationResourcesDirectory
        {
            get
            {
                return RootDirectory.GetSubDirectory("formats").GetSubDirectory("ClassificationResources");
            }
        }

        public IFile LicenceFile
        {
            get
            {
                return RootDirectory.GetFile("licence.info");
            }
        }

        public IFile LocalInformationFile
        {
            get
            {
                return RootDirectory.GetFile("LocalInformation.xml");
            }
        }

        /// <summary>
        /// The "settings" subfolder marks a development run. The first access creates it, or
        /// removes it when the install root is &lt;LocalAppData&gt;\TelnoVik\LandaNex\Bin.
        /// </summary>
        public IDirectory DevelopmentDirectory
        {
            get
            {
                // Caching means the disk side effect runs at most once per instance, on the first
                // read.
                if(developmentDirectory == null)
                {
                    IDirectory directory = RootDirectory.GetSubDirectory("settings");
                    CreateOrDelete(directory);
                    developmentDirectory = directory;
                }
                return developmentDirectory;
            }
        }

        private void CreateOrDelete(IDirectory directory)
        {
            // The comparison relies on IDirectory equality with
            // <LocalAppData>\TelnoVik\LandaNex\Bin. For any other root, the settings folder exists
            // after this call, provided Create succeeds. As a result, configuration, logs and data
            // use it instead of the local app data folders.
            if(RootDirectory.Equals(specialFolders.LocalAppDataDirectory.GetSubDirectory("Bin")))
                directory.Delete();
            else
                directory.Create();
        }

        private IDirectory rootDirectory;
        private IDirectory developmentDirectory;
        private readonly ISpecialFolders specialFolders;
    }
}
