/*
 * Compresses document data into a file and records the file's relative path and compressed size in
 * the database, all inside one ambient transaction. BigDataTransactionScope opens the transaction.
 * A fresh BigDataFileSaver enlists in it as a volatile participant, so its Rollback deletes the
 * written file if the scope is not completed. The database connection is then enlisted in the same
 * transaction. Complete is called only after both the file write and the insert have succeeded.
 * The result points at the compressed file, not at the original data.
 */
using System;
using System.Data.Common;
using System.Transactions;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public class BigDataComplexSaver : IBigDataComplexSaver
    {
        public BigDataComplexSaver(IDbServiceFactory dbServiceFactory,
                                   IBigDataFileRemover bigDataFileRemover,
                                   IKELiteCoreSettings settings)
        {
            this.dbServiceFactory = dbServiceFactory;
            this.bigDataFileRemover = bigDataFileRemover;
            this.settings = settings;
        }

        public IDataWithSize CompressAndSave(Guid id, IDataWithSize data)
        {
            using (var transactionScope = new BigDataTransactionScope())
            {
                // A new saver is made per call because it keeps the path of the file it wrote in a
                // field, and its Rollback deletes that path.
                var bigDataFileSaver = new BigDataFileSaver(new DirectoryPathGenerator(1000), bigDataFileRemover, settings);
                // Enlisting before Save means any exception later in this method, including one
                // from the database step, rolls back and removes the written file.
                Transaction.Current.EnlistVolatile(bigDataFileSaver, EnlistmentOptions.None);

                string filePath;
                string relativePath;
                bigDataFileSaver.Save(id, data, out filePath, out relativePath);
                // The size is read from the file on disk, so the log shows original against
                // compressed size, for example 10 MB -> 2 MB.
                var compressedFileSize = new FileInfo(filePath).Length;
                log.Info("Документ сжат и сохранен в файл ("
                         + FileSizeTransformer.FileSizeToString(data.Size)
                         + " -> "
                         + FileSizeTransformer.FileSizeToString(compressedFileSize) + "): "
                         + filePath);

                var dbService = dbServiceFactory.CreateSqlService();
                var contentFileInfosManager = new DocumentContentsFileInfosManager(dbService);

                using (var connection = dbService.CreateConnection())
                {
                    connection.Open();
                    ((DbConnection)connection).EnlistTransaction(Transaction.Current);
                    try
                    {
                        // An existing record is left unchanged even though the file at the same
                        // relative path has just been rewritten.
                        if(!contentFileInfosManager.Contains(connection, id))
                        {
                            contentFileInfosManager.Add(connection, id, relativePath, compressedFileSize);
                            log.InfoFormat("Информация о файле документа помещена в БД: {0}", id);
                        }
                    }
                    finally
                    {
                        connection.Close();
                    }
                }

                // Complete only marks the scope. The commit happens when the using block disposes
                // it, after the return value has been built.
                transactionScope.Complete();
                return new FileData(filePath);
            }
        }
        private readonly IDbServiceFactory dbServiceFactory;
        private readonly IBigDataFileRemover bigDataFileRemover;
        private readonly IKELiteCoreSettings settings;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
