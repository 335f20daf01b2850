/*
 * Recomputes the status of PFRReportDC rows currently at status 4 or 5 from their latest PFR
 * protocol document. GetData streams one DBData per selected row, GetDCsWithNewStatuses parses
 * each protocol and maps the DC id to 6, 7 or 1, and UpdateTable writes each mapping with a
 * prepared update. All of this runs in one transaction that commits at the end. GetData is an
 * iterator, so its reader stays open while the dictionary is built and is disposed once
 * enumeration finishes, before any update runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools.PfrProtocolParser;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_6_13_0
{
    public class PfrDCStatusesUpdate : DbUpdate
    {
        /// <summary>
        /// The left join limits documents to the four protocol types and to the latest CreateTime
        /// among them for that DC. A DC with no such document still appears once with null document
        /// columns. Two protocols sharing the latest CreateTime make the DC appear twice.
        /// </summary>
        private const string DataSelectSQL = @"
SELECT dc.Id as DCId, dc.Status as DCStatus, doc.Id as DocumentId, doc.DocumentType as DocumentType, content.Content as DocumentContent
FROM DCs dc
LEFT JOIN Documents doc ON doc.DCId = dc.Id
AND (doc.DocumentType = 'PFRReportProtocolDocument' 
  OR doc.DocumentType = 'PFRReportDeclineNoticeDocument'
  OR doc.DocumentType = 'PFRReportProtocolCheckDocument'
  OR doc.DocumentType = 'PFRReportProtocolRefinementNoticeDocument')
AND doc.CreateTime in (SELECT max(d2.CreateTime) 
				       FROM Documents d2
				       WHERE d2.DCId = dc.Id
				       AND (d2.DocumentType = 'PFRReportProtocolDocument' 
  				 		 OR d2.DocumentType = 'PFRReportDeclineNoticeDocument'
						 OR d2.DocumentType = 'PFRReportProtocolCheckDocument'
						 OR d2.DocumentType = 'PFRReportProtocolRefinementNoticeDocument'))
LEFT JOIN DocumentContents content ON content.Id = doc.Id
WHERE (dc.Status = 4 OR dc.Status = 5)
AND dc.DCType = 'PFRReportDC'";

        /// <summary>
        /// UpdateTable fills both placeholders with the parameter names below.
        /// </summary>
        private const string DataUpdateSQL = "update DCs set Status = @{0} where Id = @{1}";
        private const string paramId = "Id";
        private const string paramDCStatus = "Status";

        /// <summary>
        /// These are the target statuses. Send is used whenever no protocol is parsed.
        /// </summary>
        private readonly int Send = 1;
        private readonly int ProtocolPositive = 6;
        private readonly int ProtocolNotPositive = 7;

        /// <summary>
        /// Holds one row of the select: DC id and status, plus the latest protocol document's id,
        /// content and type, which are null when the DC has none.
        /// </summary>
        private class DBData
        {
            public Guid Id { get; set; }
            public int Status { get; set; }
            public Guid? MostRecentProtocolId { get; set; }
            public byte[] Content { get; set; }
            public string ProtocolType { get; set; }
        }

        /// <summary>
        /// The parser is created once and reused for every row.
        /// </summary>
        private readonly PfrProtocolParser pfrProtocolParser;

        public PfrDCStatusesUpdate(IDbService dbService) : base(dbService, new Version(6, 8, 0), new Version(6, 13, 0))
        {
            pfrProtocolParser = new PfrProtocolParser();
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            dbConnection.Open();

            try
            {
                using (var transaction = dbConnection.BeginTransaction())
                {
                    UpdateTable(transaction, DbService);
                    transaction.Commit();
                }
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Reading and writing share the caller's transaction, so the caller's single commit covers
        /// both.
        /// </summary>
        private void UpdateTable(IDbTransaction dbTransaction, IDbService dbService)
        {
            var dataCollection = GetData(DataSelectSQL, dbTransaction, dbService);
            UpdateTable(string.Format(DataUpdateSQL, paramDCStatus, paramId), dbTransaction, dbService, dataCollection);
        }

        private void UpdateTable(string updateSQL, IDbTransaction dbTransaction, IDbService dbService, IEnumerable<DBData> dataCollection)
        {
            var DCsWithNewStatuses = GetDCsWithNewStatuses(dataCollection);

            using (var command = CreateUpdateCommand(updateSQL, dbTransaction, dbService))
            {
                foreach (var pair in DCsWithNewStatuses)
                {
                    DbCommandHelper.SetParamValue(command, paramId, pair.Key, SqlDbType.UniqueIdentifier);
                    DbCommandHelper.SetParamValue(command, paramDCStatus, pair.Value, SqlDbType.Int);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A parsed protocol gives 6 if IsAffirmative is true and 7 otherwise, and a null result
        /// from the parser gives 1. For example, a DC at status 5 whose latest protocol is
        /// affirmative becomes 6. The indexer assignment means duplicate DC rows keep the status
        /// from the last row.
        /// </summary>
        private Dictionary<Guid, int> GetDCsWithNewStatuses(IEnumerable<DBData> dataCollection)
        {
            var result = new Dictionary<Guid, int>();
            foreach (var data in dataCollection)
            {
                var protocol = pfrProtocolParser.GetProtocol(data.ProtocolType, data.Content);
                if (protocol != null)
                {
                    var deliveryStatus = protocol.IsAffirmative ? ProtocolPositive : ProtocolNotPositive;
                    result[data.Id] = deliveryStatus;
                }
                else
                    result[data.Id] = Send;
            }

            return result;
        }

        /// <summary>
        /// Creates the command with empty Id and Status parameters and prepares it. UpdateTable
        /// sets the values for each DC.
        /// </summary>
        private IDbCommand CreateUpdateCommand(string sql, IDbTransaction dbTransaction, IDbService dbService)
        {
            var command = DbCommandHelper.CreateCommand(sql, dbTransaction, dbService);
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramId, SqlDbType.UniqueIdentifier, dbService));
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramDCStatus, SqlDbType.Int, dbService));
            command.Prepare();

            return command;
        }

        /// <summary>
        /// Nothing executes until the result is enumerated. Nullable columns are mapped to null,
        /// and the command and reader are disposed when enumeration ends.
        /// </summary>
        private IEnumerable<DBData> GetData(string sql, IDbTransaction dbTransaction, IDbService dbService)
        {
            using (var command = DbCommandHelper.CreateCommand(sql, dbTransaction, dbService))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var id = reader.GetGuid(0);
                        var status = reader.GetInt32(1);
                        var documentId = reader.IsDBNull(2) ? (Guid?)null : reader.GetGuid(2);
                        var documentType = reader.IsDBNull(3) ? null : reader.GetString(3);
                        var content = reader.IsDBNull(4) ? null : reader.GetContent(4);
                        yield return new DBData { Id = id, Status = status, MostRecentProtocolId = documentId, ProtocolType = documentType, Content = content };
                    }
                }
            }
        }
    }
}
