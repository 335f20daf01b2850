/*
 * Raises OnChanged once a watched directory tree has stopped changing for a quiet interval. The
 * constructor sets up a recursive FileSystemWatcher on the directory. When the path or one of its
 * ancestors is a reparse point such as a symlink, it also adds a second watcher for creations of
 * that link entry. Every file-system event restarts a single one-shot timer, so a burst of events
 * collapses into one notification fired from the timer thread. Dispose releases the timer and all
 * watchers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core.Tools
{
    /// <summary>
    /// Служебный класс для отслеживания изменений директории
    /// </summary>
    public class DirectoryWatcher : IDisposable
    {
        /// <summary>
        /// Starts with an empty handler so OnChanged() can be called without a null check.
        /// </summary>
        public event Action OnChanged = () => { };

        private readonly List<IDisposable> disposableResources = new List<IDisposable>();
        private readonly TimeSpan minInterval = TimeSpan.FromMilliseconds(500);

        private readonly TimeSpan interval;
        private readonly ILog log;
        private readonly string path;
        private readonly Timer timer;

        /// <param name="path">Путь к отслеживаемой директории. Может быть как подикроткой с дефисом, так и симлинком</param>
        /// <param name="interval">Интервал между подтвержденным считыванием изменений. Должен быть больше <see cref="minInterval"/></param>
        /// <param name="log">Логгер</param>
        public DirectoryWatcher(string path, TimeSpan interval, ILog log)
        {
            this.path = path;
            // Shorter intervals are raised to the minimum, e.g. 200 ms becomes 500 ms.
            this.interval = interval < minInterval ? minInterval : interval;
            this.log = log;
            
            // Created stopped; only file-system events start it.
            timer = new Timer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            disposableResources.Add(timer);
            
            // No watcher is created when the directory is missing.
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);

            WatchOnSymLinkIfExists(path, log);
            WatchOnDirectory(path, log);
        }

        /// <summary>
        /// В случае, если путь к отслеживаемой директории является симлинком отслеживается производная от симлинка файл 
        /// </summary>
        private void WatchOnSymLinkIfExists(string path, ILog log)
        {
            var symbolicDirectory = FindSymbolicPath(path);
            if (symbolicDirectory != null)
            {
                var fileInfo = new FileInfo(symbolicDirectory);
                var directoryInfo = fileInfo.Directory;
                if (directoryInfo != null)
                {
                    log.Info("Start watch on symLink path: '{0}'", symbolicDirectory);
                    // Watches the link's parent filtered to the link's own name, and only for
                    // Created, so creating that entry anew restarts the timer.
                    var watcher = new FileSystemWatcher(directoryInfo.FullName) {Filter = fileInfo.Name};
                    disposableResources.Add(watcher);
                    watcher.Created += SystemWatcherOnChanged;
                    watcher.EnableRaisingEvents = true;
                }
            }
        }

        /// <summary>
        /// Отслеживать изменения в директории по пути
        /// </summary>
        private void WatchOnDirectory(string path, ILog log)
        {
            log.Info("Start watch on directory: '{0}'", path);
            var systemWatcher = new FileSystemWatcher(path);
            disposableResources.Add(systemWatcher);
            systemWatcher.Changed += SystemWatcherOnChanged;
            systemWatcher.Created += SystemWatcherOnChanged;
            systemWatcher.Deleted += SystemWatcherOnChanged;
            // Renamed events carry RenamedEventArgs, which derives from FileSystemEventArgs, so
            // the same handler fits.
            systemWatcher.Renamed += SystemWatcherOnChanged;
            systemWatcher.IncludeSubdirectories = true;
            systemWatcher.EnableRaisingEvents = true;
        }
        
        private void SystemWatcherOnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            // Rescheduling on each event debounces: with a 500 ms interval, events at 0, 300 and
            // 700 ms fire OnChanged once, at 1200 ms.
            timer.Change((int) interval.TotalMilliseconds, Timeout.Infinite);
        }

        private void TimerCallback(object state)
        {
            log.Info("Directory is changed: '{0}'", path);
            OnChanged();
        }

        /// <summary>
        /// Найти симлинк, если путь отслеживает за симлинком
        /// </summary>
        private string FindSymbolicPath(string path)
        {
            // Walks from the path itself up to the root and returns the nearest reparse point, or
            // null if there is none.
            for (var directoryInfo = new DirectoryInfo(path); directoryInfo != null; directoryInfo = directoryInfo.Parent)
            {
                if (IsSymbolic(directoryInfo.FullName))
                    return directoryInfo.FullName;
            }

            return null;
        }

        private bool IsSymbolic(string path)
        {
            var pathInfo = new FileInfo(path);
            return pathInfo.Attributes.HasFlag(FileAttributes.ReparsePoint);
        }

        public void Dispose()
        {
            foreach (var disposable in disposableResources)
                disposable.Dispose();
        }
    }
}
