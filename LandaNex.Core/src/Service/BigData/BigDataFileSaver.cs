/*
 * Writes compressed document data to a file whose path comes from the document id, and takes part
 * in a System.Transactions transaction as a volatile participant. The path is the base directory,
 * plus the directory the generator returns for the id, plus the id text. Save remembers the full
 * path in a field that Rollback later deletes. One instance therefore serves one save, and Save
 * has to run before any rollback for that path to be set. Prepare, Commit and InDoubt only
 * acknowledge the transaction.
 */
using System;
using System.IO;
using System.Transactions;
using log4net;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public class BigDataFileSaver : IBigDataFileSaver, IEnlistmentNotification
    {
        public BigDataFileSaver(IDirectoryPathGenerator directoryPathGenerator,
                                IBigDataFileRemover bigDataFileRemover,
                                string baseDirectoryPath)
        {
            this.directoryPathGenerator = directoryPathGenerator;
            this.bigDataFileRemover = bigDataFileRemover;
            this.baseDirectoryPath = baseDirectoryPath;
        }

        [ContainerConstructor]
        public BigDataFileSaver([NotNull] IDirectoryPathGenerator directoryPathGenerator,
                                [NotNull] IBigDataFileRemover bigDataFileRemover,
                                [NotNull] IKELiteCoreSettings settings)
            : this(directoryPathGenerator, bigDataFileRemover, settings.FileStorageSettings.Location)
        {
        }

        /// <summary>
        /// Gives back both paths: the relative one for storage in the database and the full one for
        /// reading the file.
        /// </summary>
        public void Save(Guid id, IData data, out string fullPath, out string relativePath)
        {
            relativePath = GetDestinationRelativeFilePath(id);
            fullPath = filePath = Path.Combine(baseDirectoryPath, relativePath);
            // A leftover file at the same path is removed first, because FileMode.CreateNew throws
            // when the file already exists.
            if(File.Exists(filePath))
                File.Delete(filePath);
            using(var dataStream = data.GetStream())
            using(Stream writeStream = new FileStream(filePath, FileMode.CreateNew))
                new DotNetZipCompression().CompressStream(dataStream, writeStream);
        }

        public void Prepare(PreparingEnlistment preparingEnlistment)
        {
            preparingEnlistment.Prepared();
        }

        public void Commit(Enlistment enlistment)
        {
            enlistment.Done();
        }

        /// <summary>
        /// If Save never set the path, the remover is called with null. The remover's exception is
        /// caught here and logged like any other failure, so rollback continues and the file, if
        /// any, stays.
        /// </summary>
        public void Rollback(Enlistment enlistment)
        {
            try
            {
                log.InfoFormat("Откат добавления файла для сжатого документа: {0}", filePath);
                bigDataFileRemover.Remove(filePath);
            }
            catch(Exception e)
            {
                log.Error(e);
            }
        }

        public void InDoubt(Enlistment enlistment)
        {
            enlistment.Done();
        }

        /// <summary>
        /// Creates the destination directory when it is missing. If the generator returned "x\y"
        /// for an id, the result would be "x\y\" followed by the id.
        /// </summary>
        private string GetDestinationRelativeFilePath(Guid id)
        {
            var relativeDirectory = directoryPathGenerator.Generate(id);
            var destinationDirectoryPath = Path.Combine(baseDirectoryPath, relativeDirectory);
            if(!Directory.Exists(destinationDirectoryPath))
                Directory.CreateDirectory(destinationDirectoryPath);
            return Path.Combine(relativeDirectory, id.ToString());
        }

        private readonly IDirectoryPathGenerator directoryPathGenerator;
        private readonly IBigDataFileRemover bigDataFileRemover;
        private readonly string baseDirectoryPath;
        /// <summary>
        /// Set by Save and read by Rollback. It stays null until Save runs.
        /// </summary>
        private string filePath;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
