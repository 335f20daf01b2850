/*
 * Rewrites cached warrant messages into representation form. Every WarrantsDBCache row is read
 * through a transaction on dbConnection. Rows with content are checked by WarrantTypeResolver, and
 * only those of type Warrant are converted by WarrantConverter, which uses an XslTransformer. Each
 * converted result is written back under the same id through one prepared command in a transaction
 * on a second connection, committed once after all rows. The two counter fields feed the summary
 * logged after the commit.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_9_1
{
    internal class ConvertWarrantToRepresentationUpdate : DbUpdate
    {
        public ConvertWarrantToRepresentationUpdate(IDbService dbService)
            : base(dbService, new Version(3,9), new Version(3, 9, 1))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var converter = new WarrantConverter(new XslTransformer());
            dbConnection.Open();
            try
            {
                using(var localReadConnection = DbService.CreateConnection())
                {
                    localReadConnection.Open();
                    using(var writeTransaction = localReadConnection.BeginTransaction())
                    using(var readTransaction = dbConnection.BeginTransaction())
                    using(var updateCachedWarrant = CreateConvertWarrantCommand(writeTransaction))
                    {
                        using(var getCachedWarrant = DbCommandHelper.CreateCommand(selectCachedWarrants, readTransaction, DbService))
                        using(var reader = getCachedWarrant.ExecuteReader())
                            while(reader.Read())
                            {
                                // Every row is counted, including those with null content and
                                // those later skipped. For example, 10 rows with 2 null, 1
                                // unreadable and 1 of another type give 6 converted out of 10.
                                warrantsTotal++;
                                var id = reader.GetGuid(0);
                                // Null content is skipped without a log entry.
                                var content = reader.IsDBNull(1) ? null : reader.GetContent(1);
                                if(content != null)
                                    UpdateWarrant(content, id, updateCachedWarrant, converter);
                            }
                        // An exception thrown by the converter is not caught, so it leaves the
                        // loop before this commit and no converted content is saved.
                        writeTransaction.Commit();
                        logger.Info(string.Format("\nСконвертировано {0} сообщений о доверенности из {1}, находящихся в БД.", warrantsConverted, warrantsTotal));
                    }
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Unresolvable content is logged as an error and skipped, and non-Warrant types are logged
        /// as warnings and skipped. Only a successful conversion and write raises
        /// warrantsConverted.
        /// </summary>
        private void UpdateWarrant(byte[] warrantContent,
                                   Guid id,
                                   IDbCommand updateCommand,
                                   IWarrantConverter converter)
        {
            WarrantType warrantType;
            try
            {
                warrantType = WarrantTypeResolver.GetWarrantType(warrantContent);
            }
            catch(Exception e)
            {
                logger.Error(string.Format("В таблице WarrantsDBCache содержится некорректная запись с (id={0})", id), e);
                return;
            }
            if(warrantType != WarrantType.Warrant)
            {
                // Placeholder {1} is the type and {0} is the id, so the arguments appear in the
                // message in the reverse of the order passed.
                logger.WarnFormat("В таблице WarrantsDBCache содержится запись с типом {1} (id={0})", id, warrantType);
                return;
            }
            var representationWarrant = converter.ToRepresentationWarrant(warrantContent);
            updateCommand.SetParamValue(paramId, id, SqlDbType.UniqueIdentifier);
            // The converted bytes replace the stored content, typed Image to match the binary
            // column.
            updateCommand.SetParamValue(paramWarrantContent, representationWarrant, SqlDbType.Image);
            updateCommand.ExecuteNonQuery();

            warrantsConverted++;
        }

        /// <summary>
        /// Prepared once and reused for every converted row; UpdateWarrant replaces both parameter
        /// values each time.
        /// </summary>
        private IDbCommand CreateConvertWarrantCommand(IDbTransaction transaction)
        {
            var dbCommand = DbCommandHelper.CreateCommand(updateCachedWarrant, transaction, DbService);
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramId, SqlDbType.UniqueIdentifier, DbService));
            dbCommand.Parameters.Add(DbCommandHelper.CreateDataParameter(paramWarrantContent, SqlDbType.Image, DbService));

            dbCommand.Prepare();
            return dbCommand;
        }

        private const string selectCachedWarrants = "select id, warrantContent from WarrantsDBCache";
        /// <summary>
        /// The placeholders are built from paramId and paramWarrantContent, so they always match
        /// the parameter names added in CreateConvertWarrantCommand.
        /// </summary>
        private readonly string updateCachedWarrant = string.Format("update WarrantsDBCache set WarrantContent = @{1} where id = @{0}",
                                                                    paramId,
                                                                    paramWarrantContent);
        /// <summary>
        /// Instance counters start at zero and are only raised. They are read once, for the summary
        /// log after the commit.
        /// </summary>
        private int warrantsConverted;
	    private int warrantsTotal;

        private const string paramId = "id";
        private const string paramWarrantContent = "warrantContent";
    }
}
