/*
 * Chooses between file-system and assembly resources and exposes one source to callers. Init uses
 * the file system when every configured directory exists and at least one holds a file; otherwise
 * it only starts file-system watching and loads assembly resources. The first valid file-system
 * update after that switches GetResources to the file system for good and is forwarded through
 * OnUpdate. Dispose stops only the file-system watchers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kontur.FormsClassification.Setup;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public class LocalResourceProvider : IResourceProvider, IDisposable
    {
        public LocalResourceProvider(
            IClassificationSettings settings,
            FileSystemResourceProvider fileSystemResourceProvider,
            AssemblyResourceProvider assemblyResourceProvider,
            ILog log)
        {
            this.settings = settings;
            this.fileSystemResourceProvider = fileSystemResourceProvider;
            this.assemblyResourceProvider = assemblyResourceProvider;
            this.log = log;
        }

        public void Dispose()
        {
            fileSystemResourceProvider.Dispose();
        }

        public void Init()
        {
            useFsResourceProvider = false;
            // Example: two configured directories, both present, one empty and one with a file,
            // gives true and selects the file system.
            if (CheckingForDirectoryInitialization(settings.ResourcesDefaultPath))
            {
                useFsResourceProvider = true;
                fileSystemResourceProvider.Init();
            }
            else
            {
                // Watching without loading lets files added later take over through OnUpdate,
                // while the assembly serves until then.
                fileSystemResourceProvider.WatchOnDirectory();
            }

            // The flag stays true from then on; nothing switches back to the assembly.
            fileSystemResourceProvider.OnUpdate += resources =>
            {
                useFsResourceProvider = true;
                OnUpdate?.Invoke(resources);
            };

            // The assembly is validated only when the file system was not chosen, so its errors
            // can't break a file-system start.
            if (!useFsResourceProvider)
                assemblyResourceProvider.Init();
        }

        public IResourcesIdentified GetResources()
            => useFsResourceProvider ? fileSystemResourceProvider.GetResources() : assemblyResourceProvider.GetResources();

        public event Action<IResourcesIdentified> OnUpdate;

        private bool CheckingForDirectoryInitialization(IEnumerable<string> directoriesPaths)
        {
            var directoriesExists = true;
            // Materialized once because the directories are enumerated twice below.
            var directories = directoriesPaths as string[] ?? directoriesPaths.ToArray();
            foreach (var resourceDirectory in directories)
            {
                if (Directory.Exists(resourceDirectory))
                    continue;
                log.Info("Not found resource directory by path " + resourceDirectory);
                // The loop continues so every missing directory gets logged, not just the first.
                directoriesExists = false;
            }

            if (!directoriesExists)
                return false;

            var hasFiles = directories
                .SelectMany(Directory.GetFiles)
                .Any();

            if (!hasFiles)
            {
                log.Info("No files found in resource directories");
                directoriesExists = false;
            }

            return directoriesExists;
        }

        private readonly AssemblyResourceProvider assemblyResourceProvider;
        private readonly FileSystemResourceProvider fileSystemResourceProvider;
        private readonly ILog log;
        private readonly IClassificationSettings settings;
        private bool useFsResourceProvider;
    }
}
