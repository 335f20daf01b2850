/*
 * Polls an inbox directory on a timer and runs one task for each file it finds. For every file, it
 * first looks up a companion file named after it with ".warrant" appended. It passes that file to
 * the task factory only if the warrant file exists. A lock taken without waiting keeps timer ticks
 * from running at the same time, and an error in one file is logged without stopping the rest of
 * the scan. Dispose stops the timer.
 */
using System;
using System.Threading;
using IFile = TelnoVik.GARLENOR.Core.IFile;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.FileSystem;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public class AutoLoadManager : IDisposable
    {
        /// <summary>
        /// By default, the warrant for "a.xml" is "a.xml.warrant" in the same directory, and the
        /// inbox is scanned every 60000 ms.
        /// </summary>
        public AutoLoadManager([NotNull] string inboxPath, [NotNull] IAutoLoadTaskFactory taskFactory, [NotNull] ILog log, [NotNull] IFileEnumerableFactory fileEnumerableFactory)
            : this(inboxPath, taskFactory, log, f => f.Directory.GetFile(f.Name + warrantFileExt), fileEnumerableFactory, oneMinute)
        {
        }

        public AutoLoadManager([NotNull] string inboxPath, [NotNull] IAutoLoadTaskFactory taskFactory, [NotNull] ILog log, Func<IFile, IFile> getWarrantFile, [NotNull] IFileEnumerableFactory fileEnumerableFactory, int timerPeriod)
        {
            if (taskFactory == null)
                throw new ArgumentNullException("taskFactory");
            if (inboxPath == null)
                throw new ArgumentNullException("inboxPath");
            if (log == null)
                throw new ArgumentNullException("log");
            if (fileEnumerableFactory == null)
                throw new ArgumentNullException("fileEnumerableFactory");
            if (getWarrantFile == null)
                throw new ArgumentNullException("getWarrantFile");
            this.inboxPath = inboxPath;
            this.taskFactory = taskFactory;
            this.log = log;
            this.getWarrantFile = getWarrantFile;
            this.fileEnumerableFactory = fileEnumerableFactory;
            // The timer starts with dueTime 0, so the first scan runs at once on a thread-pool
            // thread, before the constructor's caller regains control of the new object. Later
            // scans run every timerPeriod milliseconds.
            timer = new Timer(ProcessFiles);
            timer.Change(0, timerPeriod);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                timer.Dispose();
                disposed = true;
            }
        }

        /// <summary>
        /// Any exception from construction, such as a null argument, is logged to the
        /// "AutoProcessing" logger instead of being rethrown to the caller.
        /// </summary>
        public static void CreateAndWatch([NotNull] string inboxPath, IAutoLoadTaskFactory taskFactory)
        {
            try
            {
                new AutoLoadManager(inboxPath, taskFactory, defaultLogger, new FileEnumerableFactory());
            }
            catch (Exception e)
            {
                defaultLogger.Error("Ошибка при инициализации.", e);
            }
        }

        private void ProcessFiles(object state)
        {
            // If the previous scan still holds the lock, this tick returns at once instead of
            // waiting. Slow processing therefore skips ticks rather than stacking them up.
            var tryEnter = Monitor.TryEnter(syncRoot);
            if (!tryEnter)
                return;
            try
            {
                using (var fileEnumerable = fileEnumerableFactory.Get(inboxPath))
                    foreach (var file in fileEnumerable)
                    {
                        // Warrant files are never processed as inputs of their own. They are only
                        // picked up through the file they belong to.
                        if (file.Name == null || file.Name.EndsWith(warrantFileExt))
                            continue;
                        log.Info("Обнаружен файл \"" + file.FullPath + "\".");
                        try
                        {
                            var warrantFile = getWarrantFile(file);
                            if (warrantFile.Exists)
                                log.Info("Обнаружена доверенность \"" + warrantFile.FullPath + "\".");
                            // A task is built and executed at once, on the timer thread, while the
                            // lock is held.
                            taskFactory.Create(file, warrantFile.Exists ? warrantFile : null).Execute();
                        }
                        catch (Exception e)
                        {
                            // The error is caught per file, so the foreach loop goes on with the
                            // next file in the directory.
                            log.Error("При обработке файла \"" + file.FullPath + "\" произошла ошибка.", e);
                        }
                    }
            }
            finally
            {
                Monitor.Exit(syncRoot);
            }
        }

        private const string warrantFileExt = ".warrant";
        private const int oneMinute = 60000;
        private static readonly ILog defaultLogger = LogManager.GetLogger("AutoProcessing");
        private readonly IFileEnumerableFactory fileEnumerableFactory;
        private readonly string inboxPath;
        private readonly IAutoLoadTaskFactory taskFactory;
        private readonly ILog log;
        private readonly Func<IFile, IFile> getWarrantFile;
        private readonly Timer timer;
        private bool disposed;
        private readonly object syncRoot = new object();
    }
}
