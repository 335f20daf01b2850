/*
 * Creates, loads and removes document content that lives either in the database or as compressed
 * files under the configured storage directory. Create chooses the storage when content is
 * created, Get reads the stored location back to build the matching content object, and Remove
 * deletes only file-side data. The base directory is read from the settings once, in the
 * constructor, and stored file paths are resolved against it.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.BigData;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using DocumentContent = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DocumentContent;
using DocumentContentFile = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DocumentContentFile;
using DocumentContentFileInfo = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DocumentContentFileInfo;
using DocumentContentInfo = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DocumentContentInfo;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DocumentContentManager : IDocumentContentManager
    {
        public DocumentContentManager(
            INHibernateService hibernateService,
            IBigDataComplexSaver bigDataComplexSaver,
            IBigDataComplexRemover bigDataComplexRemover,
            IBigDataDetector bigDataDetector,
            IKELiteCoreSettings settings)
        {
            this.hibernateService = hibernateService;
            this.bigDataComplexSaver = bigDataComplexSaver;
            this.bigDataComplexRemover = bigDataComplexRemover;
            this.bigDataDetector = bigDataDetector;
            baseBigFilesDirectory = settings.FileStorageSettings.Location;
        }

        public IDocumentContent Create(Guid documentId, IDataWithSize data, bool canSaveToFileSystem)
        {
            // Content goes to the file system only when the caller allows it and the detector
            // marks its size as big; otherwise it stays a database blob, even when it is large.
            if (canSaveToFileSystem && bigDataDetector.IsBig(data.Size))
                using (Performance.Logger("CompressDocumentAndSave").Logger("Size: " + FileSizeTransformer.FileSizeToString(data.Size)).Measure())
                {
                    // The saver compresses and writes the data before the content object exists,
                    // and its returned file info is paired with the original data.
                    var bigDataInfo = bigDataComplexSaver.CompressAndSave(documentId, data);
                    return new DocumentContentFile(documentId, data, bigDataInfo);
                }

            return new DocumentContent(documentId, data);
        }

        public IDocumentContent Get(Guid documentId)
        {
            var documentContentInfo = hibernateService.Get<DocumentContentInfo>(documentId);
            // Each location needs its own record. Blob content is built from the info alone, while
            // file content needs a second lookup for the stored relative path.
            switch (documentContentInfo.Location)
            {
            case DocumentContentLocation.Blob:
                return new DocumentContent(documentContentInfo);
            case DocumentContentLocation.FileSystem:
                var documentContentFileInfo = hibernateService.Get<DocumentContentFileInfo>(documentId);
                var fullCompressedFilePath = Path.Combine(baseBigFilesDirectory, documentContentFileInfo.Path);
                // Loaded file content carries no uncompressed data, only a handle to the
                // compressed file at the combined path.
                return new DocumentContentFile(documentId, null, new FileData(fullCompressedFilePath));
            default:
                // Any location other than the two handled throws, so a new location value fails
                // here rather than returning empty content.
                throw new NotImplementedException();
            }
        }

        public void Remove(Guid documentId)
        {
            try
            {
                // Documents without a file-info record, such as blob content, are skipped because
                // the Find result is null-checked.
                var documentContentFileInfo = hibernateService.Find<DocumentContentFileInfo>(documentId);
                if (documentContentFileInfo != null)
                    bigDataComplexRemover.Remove(documentContentFileInfo, baseBigFilesDirectory);
            }
            catch (Exception e)
            {
                // Failures are logged with the document id and not rethrown, so a failed content
                // removal does not stop the caller.
                log.Error($"Невозможно удалить контент для документа {documentId}", e);
            }
        }

        private readonly string baseBigFilesDirectory;
        private readonly INHibernateService hibernateService;
        private readonly IBigDataComplexSaver bigDataComplexSaver;
        private readonly IBigDataComplexRemover bigDataComplexRemover;
        private readonly IBigDataDetector bigDataDetector;
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
