/*
 * Reads and writes rows of the file-info table with plain SQL commands on a connection that the
 * caller supplies and keeps open. Each command is created through the database service, given
 * typed parameters, and disposed after one execution.
 */
using System;
using System.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class DocumentContentsFileInfosManager : IDocumentContentsFileInfosManager
    {
        public DocumentContentsFileInfosManager(IDbService sqlService)
        {
            this.sqlService = sqlService;
        }

        public bool Contains(IDbConnection dbConnection, Guid id)
        {
            using (var cmd = DbCommandHelper.CreateCommand("select count(id) from DocumentContentsFileInfos where id = @id", dbConnection, sqlService))
            {
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("Id", SqlDbType.UniqueIdentifier, id, sqlService));
                // Returns true only when exactly one row has the id; zero rows give false.
                return (int)cmd.ExecuteScalar() == 1;
            }
        }

        public void Add(IDbConnection dbConnection, Guid id, string filePath, long compressedSize)
        {
            using (var cmd = DbCommandHelper.CreateCommand(
                       "insert into DocumentContentsFileInfos (Id, Path, FileSize, FileCreateTime) values (@Id, @Path, @FileSize, @FileCreateTime)",
                       dbConnection,
                       sqlService))
            {
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("Id", SqlDbType.UniqueIdentifier, id, sqlService));
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("Path", SqlDbType.NVarChar, filePath, sqlService));
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("FileSize", SqlDbType.BigInt, compressedSize, sqlService));
                // The creation time is stamped here with the current UTC time rather than taken
                // from the caller, and FileSize stores the compressed size passed in.
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("FileCreateTime", SqlDbType.DateTime, DateTime.UtcNow, sqlService));
                cmd.ExecuteNonQuery();
            }
        }

        public void Remove(IDbConnection dbConnection, Guid id)
        {
            using (var cmd = DbCommandHelper.CreateCommand("delete from DocumentContentsFileInfos where Id = @Id", dbConnection, sqlService))
            {
                cmd.Parameters.Add(DbCommandHelper.CreateParameterWithValue("Id", SqlDbType.UniqueIdentifier, id, sqlService));
                // Deleting an id that has no row affects nothing and raises no error.
                cmd.ExecuteNonQuery();
            }
        }

        private readonly IDbService sqlService;
    }
}
