/*
 * Loads classification resources from the directories in settings.ResourcesDefaultPath and keeps
 * them current. Init creates the directories, reads every file into memory, validates the set and
 * then starts one DirectoryWatcher per directory. Each watcher change re-reads all directories,
 * and only a set that validates replaces validResources and is pushed to OnUpdate subscribers.
 * Dispose releases the watchers that WatchOnDirectory created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kontur.FormsClassification.Core.Tools;
using Kontur.FormsClassification.Setup;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public class FileSystemResourceProvider : IResourceProvider, IDisposable
    {
        public FileSystemResourceProvider(
            IClassificationSettings settings,
            IResourceValidator resourceValidator,
            ILog log)
        {
            this.settings = settings;
            this.resourceValidator = resourceValidator;
            this.log = log;
            // The directory list is fixed here; later changes to settings are not picked up.
            directories = this.settings.ResourcesDefaultPath;
        }

        public void Dispose()
        {
            foreach (var directoryWatcher in directoryWatchers)
                directoryWatcher?.Dispose();
        }

        public void Init()
        {
            // CreateDirectory does nothing for an existing directory, so this only fills in
            // missing paths before the first read.
            foreach (var directory in directories)
                Directory.CreateDirectory(directory);

            // Watchers start only after a valid first load, so GetResources never sees an empty
            // state once Init returns.
            if (!UpdateFromLocalResources())
                throw new Exception("File system resources is not valid.");

            WatchOnDirectory();
        }

        public IResourcesIdentified GetResources()
        {
            if (validResources == null)
                throw new Exception("Error get resources: call init before.");

            return validResources;
        }

        public event Action<IResourcesIdentified> OnUpdate;

        /// <summary>
        /// Public so LocalResourceProvider can watch without loading; settings.Delay is in
        /// milliseconds, a negative value turns watching off, and 500 gives each watcher a
        /// half-second silent interval.
        /// </summary>
        public void WatchOnDirectory()
        {
            foreach (var directory in directories)
                Directory.CreateDirectory(directory);
            var res = settings.Delay;
            if (res < 0) return;
            var silentTimespan = TimeSpan.FromMilliseconds(res);
            WatchOnDirectory(silentTimespan);
        }

        private void WatchOnDirectory(TimeSpan silentTimespan)
        {
            foreach (var directory in directories)
            {
                var directoryWatcher = new DirectoryWatcher(directory, silentTimespan, log);
                directoryWatchers.Add(directoryWatcher);
                // The handler captures this instance; an invalid set keeps the previous
                // validResources and raises no event.
                directoryWatcher.OnChanged += () =>
                {
                    if (UpdateFromLocalResources())
                        OnUpdate?.Invoke(validResources);
                };
            }
        }

        private bool UpdateFromLocalResources()
        {
            var resources = ReadFromFileSystem();
            var localResources = new ResourcesIdentified(resources, "FileSystem", "FileSystem");
            // A failed validation leaves validResources untouched and returns false, so callers
            // decide whether to throw or ignore.
            if (resourceValidator.Validate(localResources))
            {
                validResources = localResources;
                return true;
            }

            return false;
        }

        private IList<NamedStream> ReadFromFileSystem()
        {
            var resourceStreams = new List<NamedStream>();
            foreach (var directory in directories)
            {
                // A directory removed after Init yields no files instead of an exception.
                var directoryFilesPath = Directory.Exists(directory)
                    ? Directory.GetFiles(directory).Select(Path.GetFullPath)
                    : Enumerable.Empty<string>();

                // Each file becomes a NamedStream named by its full path; ToList forces all files
                // to be read now.
                var streams = directoryFilesPath
                    .Select(path => new NamedStream {Name = path, Stream = GetFileStream(path)})
                    .ToList();

                resourceStreams.AddRange(streams);
                // Logged once per directory, only when verbose logging is enabled in settings.
                var resourceNames = string.Join(",", streams.Select(r => r.Name).ToArray());
                log.InfoIfVerbose(settings,
                                  $"{nameof(FileSystemResourceProvider)}. Get all resources: {resourceNames}");
            }

            return resourceStreams;
        }

        private Stream GetFileStream(string path)
        {
            // The file is copied whole into memory and closed before returning, so no file handle
            // outlives this call.
            var memoryStream = new MemoryStream();

            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                fileStream.CopyTo(memoryStream);
            }

            return memoryStream.SeekToOrigin();
        }

        private readonly List<DirectoryWatcher> directoryWatchers = new List<DirectoryWatcher>();
        private readonly IEnumerable<string> directories;
        private readonly ILog log;
        private readonly IResourceValidator resourceValidator;
        private readonly IClassificationSettings settings;
        private IResourcesIdentified validResources;
    }
}
