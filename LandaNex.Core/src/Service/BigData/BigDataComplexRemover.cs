/*
 * Deletes a stored compressed document file together with its database record. The full path is
 * the storage directory combined with the record's relative path. The work happens only when a
 * record with the given id exists, and the file goes first, then the record. No transaction is
 * opened here, so each step takes effect on its own.
 */
using System.Transactions;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public class BigDataComplexRemover : IBigDataComplexRemover
    {
        public BigDataComplexRemover(IDbServiceFactory dbServiceFactory,
                                    IBigDataFileRemover bigDataFileRemover)
        {
            this.dbServiceFactory = dbServiceFactory;
            this.bigDataFileRemover = bigDataFileRemover;
        }

        public void Remove(DocumentContentFileInfo contentFileInfo, string filesDirectory)
        {
            var dbService = dbServiceFactory.CreateSqlService();
            var contentFileInfosManager = new DocumentContentsFileInfosManager(dbService);

            var fileToRemovePath = Path.Combine(
                filesDirectory,
                contentFileInfo.Path);

            using (var connection = dbService.CreateConnection())
            {
                connection.Open();
                try
                {
                    // A record that is already gone, for example on a repeated call for the same
                    // id, makes the call do nothing, and the file is not touched.
                    if(contentFileInfosManager.Contains(connection, contentFileInfo.Id))
                    {
                        log.InfoFormat("Удаление файла: {0}", contentFileInfo.Id);
                        // The file is removed before the record. If removal throws, the exception
                        // leaves through the finally block and the database record stays in place.
                        bigDataFileRemover.Remove(fileToRemovePath);
                        log.InfoFormat("Удаление информации о файле из БД: {0}", contentFileInfo.Id);
                        contentFileInfosManager.Remove(connection, contentFileInfo.Id);
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        private readonly IDbServiceFactory dbServiceFactory;
        private readonly IBigDataFileRemover bigDataFileRemover;
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
