/*
 * Reads from the database the file records of document contents kept at a given location. It joins
 * DocumentContentsFileInfos to DocumentContents by id and filters on Location.
 */
using System.Collections.Generic;
using System.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper.DocumentContents
{
    internal class BackupDocumentContentsFileInfosManager : IBackupDocumentContentsFileInfosManager
    {
        public BackupDocumentContentsFileInfosManager(IDbService dbService)
        {
            this.dbService = dbService;
        }

        public IList<BackupDocumentContentFileInfo> GetFileInfos(DocumentContentLocation location)
        {
            var result = new List<BackupDocumentContentFileInfo>();
            // For databases older than version 3.7 it returns an empty list without running any
            // query, and callers treat that as nothing to back up.
            if (dbService.GetDbVersion() < new System.Version(3, 7))
                return result;

            using (var connection = dbService.CreateConnection())
            {
                connection.Open();
                using (
                    var command = DbCommandHelper.CreateCommand(
                        "select f.id, f.Path, f.FileSize, f.FileCreateTime from DocumentContentsFileInfos f inner join DocumentContents c on f.id=c.id and c.Location = @Location",
                        connection,
                        dbService))
                {
                    // The enum is sent as its integer value, matching the Int parameter type.
                    command.Parameters.Add(DbCommandHelper.CreateParameterWithValue("Location", SqlDbType.Int, (int)location, dbService));
                    // Columns are read by position, so the select list order (id, Path, FileSize,
                    // FileCreateTime) must stay in step with these getters.
                    using (var dataReader = command.ExecuteReader())
                        while (dataReader.Read())
                            result.Add(
                                new BackupDocumentContentFileInfo(dataReader.GetGuid(0), dataReader.GetString(1), dataReader.GetInt64(2),
                                                                  dataReader.GetDateTime(3)));
                }
            }
            return result;
        }

        private readonly IDbService dbService;
    }
}
