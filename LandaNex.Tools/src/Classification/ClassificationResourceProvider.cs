/*
 * Picks where classification resources come from, either a directory on disk or resources built
 * into the assembly, and keeps that choice up to date. Init first tries the file system, and only
 * when the first configured path exists as a directory. If that fails, it deletes that directory
 * and falls back to the assembly. It then watches the directory, and any later file-system update
 * switches GetResources to the disk provider and is passed on to OnUpdate subscribers. Only the
 * flag useFSResourceProvider records the current source.
 */
using System;
using System.IO;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.ResourceProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.VostokLogging;
using Vostok.Logging.Abstractions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class ClassificationResourceProvider
        : IResourceProvider
    {
        public ClassificationResourceProvider(IClassificationSettings settings,
                                              FileSystemResourceProvider fileSystemResourceProvider,
                                              AssemblyResourceProvider assemblyResourceProvider,
                                              IVostokLog log)
        {
            this.settings = settings;
            this.fileSystemResourceProvider = fileSystemResourceProvider;
            this.assemblyResourceProvider = assemblyResourceProvider;
            this.log = log;
        }

        /// <summary>
        /// Starts as a no-op handler, so the forwarding code can raise it without a null check.
        /// </summary>
        public event Action<IResourcesIdentified> OnUpdate = res => { };

        /// <summary>
        /// Resets the flag before choosing a source, so calling Init again starts from the assembly
        /// default unless file-system init succeeds.
        /// </summary>
        public void Init()
        {
            useFSResourceProvider = false;
            InitInternal();
            fileSystemResourceProvider.WatchOnDirectory();
            // Subscribed after WatchOnDirectory. From the first update on, the flag stays true, so
            // GetResources never returns to the assembly provider.
            fileSystemResourceProvider.OnUpdate += resources =>
                {
                    useFSResourceProvider = true;
                    OnUpdate(resources);
                };
        }

        public IResourcesIdentified GetResources()
        {
            if (useFSResourceProvider)
                return fileSystemResourceProvider.GetResources();
            return assemblyResourceProvider.GetResources();
        }

        private void InitInternal()
        {
            // Only the first configured path is checked. An empty list yields null,
            // Directory.Exists(null) is false, and the assembly is used.
            if (Directory.Exists(settings.ResourcesDefaultPath.FirstOrDefault()))
                InitFromFileSystem();
            else
                InitFromAssembly();
        }

        private void InitFromFileSystem()
        {
            try
            {
                fileSystemResourceProvider.Init();
                log.Info("Используем ресурсы из файловой системы");
                useFSResourceProvider = true;
            }
            catch(Exception ex)
            {
                // The init error is not rethrown: the directory is deleted and assembly resources
                // are used, with the flag left false. If deletion fails, its exception escapes
                // Init and the assembly is never tried.
                log.Warn("Error during init classification. Will try to remove resources and init again.", ex);
                RemoveResources();
                InitFromAssembly();
            }
        }

        private void RemoveResources()
        {
            try
            {
                var resourcesPath = settings.ResourcesDefaultPath.FirstOrDefault();
                if(resourcesPath != null)
                    new TelnoVik.GARLENOR.Core.Directory(resourcesPath).Delete();
            }
            catch(Exception ex)
            {
                log.Error("Error during removing classification resources.", ex);
                // The wrapped exception tells the user to delete the directory by hand. Because it
                // is thrown inside InitFromFileSystem's catch block, it propagates out of Init.
                throw GetFileSystemClassificationResourceException(ex);
            }
        }

        private void InitFromAssembly()
        {
            try
            {
                assemblyResourceProvider.Init();
                log.Info("Используем ресурсы из сборки");
            }
            catch(Exception ex)
            {
                log.Error("Error during init classification from assembly.", ex);
                // The assembly is the last fallback, so this error ends Init with an exception
                // asking for a restart.
                throw GetAssemblyClassificationResourceException(ex);
            }
        }

        private Exception GetFileSystemClassificationResourceException(Exception exception)
        {
            return new ApplicationException(
                $"Ошибка инициализации классификации. Удалите каталог «{settings.ResourcesDefaultPath.FirstOrDefault()}» и повторите запуск программы. Если ошибка повторится, обратитесь в техподдержку.",
                exception);
        }

        private Exception GetAssemblyClassificationResourceException(Exception exception)
        {
            return new ApplicationException(
                "Ошибка инициализации классификации. Повторите запуск программы. Если ошибка повторится, обратитесь в техподдержку.",
                exception);
        }

        /// <summary>
        /// Written both by Init and by the file-system update handler, and read by GetResources.
        /// </summary>
        private bool useFSResourceProvider;
        private readonly AssemblyResourceProvider assemblyResourceProvider;
        private readonly FileSystemResourceProvider fileSystemResourceProvider;
        private readonly IClassificationSettings settings;
        private readonly IVostokLog log;
    }
}
