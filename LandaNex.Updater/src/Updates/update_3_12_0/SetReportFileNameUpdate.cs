/*
 * Fills documents.FileName for Report documents where it is null by parsing each report's stored
 * content. Rows are read through dbConnection inside selectTransaction, while writes go through a
 * second connection from DbService with its own updateTransaction, so updates can run while the
 * reader is still open. Each content is gunzipped and passed, together with the account's mri
 * code, to a document creator built once by CreateDocumentsCreator. The filename it yields is then
 * written by a prepared update. Rows that fail to parse are logged and left unchanged, and all
 * successful writes commit together after the loop.
 */
using System;
using System.Data;
using System.IO;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_12_0
{
    public class SetReportFileNameUpdate : DbUpdate
    {
        const string paramId = "id";
        const string paramFilename = "fileName";
        /// <summary>
        /// The inner joins drop reports that lack a content row or a DC. The left joins keep
        /// reports whose DC has no organization or account, and for those mriCode comes back null.
        /// </summary>
        const string selectReportsWithNullFilenameSql =
@"select doc.id as id, cont.Content as content, account.mriCode
from documents doc
join documentcontents cont
on doc.id = cont.id
join dcs dc
on doc.dcid = dc.id
left join organizations org 
on org.id = dc.organizationId
left join accounts account
on account.id = org.accountId
where doc.documentType='Report' and doc.filename is null";
        readonly string updateDocumentFilenameSql = string.Format("update documents set FileName = @{0} where id = @{1}", paramFilename, paramId);
        readonly SharpZipLibGzip gzip = new SharpZipLibGzip();
        /// <summary>
        /// This counts every selected row, including rows skipped for null content or failed
        /// parsing, so the log reports rows read rather than rows written.
        /// </summary>
        int count;
        public SetReportFileNameUpdate(IDbService dbService)
            : base(dbService, new Version(3, 11, 5, 1), new Version(3, 12, 0))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            // The creator is built before the connection opens and is reused for every row.
            var landaNexDocumentsCreator = CreateDocumentsCreator();
            dbConnection.Open();
            try
            {
                // A second connection carries the updates, so they do not compete with the open
                // reader on dbConnection.
                using(var updateConnection = DbService.CreateConnection())
                {
                    updateConnection.Open();
                    using(var updateTransaction = updateConnection.BeginTransaction())
                    {
                        // selectTransaction only reads and is never committed.
                        using(var selectTransaction = dbConnection.BeginTransaction())
                        {
                            using(var updateCommand = CreateUpdateDocumentFilenameCommand(updateTransaction))
                            using(var selectCommand = DbCommandHelper.CreateCommand(selectReportsWithNullFilenameSql, selectTransaction, DbService))
                            using(var reader = selectCommand.ExecuteReader())
                            {
                                while(reader.Read())
                                {
                                    count++;
                                    var id = reader.GetGuid(0);
                                    var reportContent = reader.IsDBNull(1) ? null : reader.GetContent(1);
                                    var mriCode = reader.IsDBNull(2) ? null : reader.GetString(2);
                                    // Null content is skipped and the filename stays null. An
                                    // empty array is not null and still goes on to
                                    // UpdateDocumentFilename.
                                    if (reportContent == null) continue;
                                    UpdateDocumentFilename(landaNexDocumentsCreator, id, reportContent, mriCode, updateCommand);
                                }
                            }
                            // This runs only after the whole reader loop. Any uncaught exception
                            // before it leaves updateTransaction uncommitted at disposal.
                            updateTransaction.Commit();
                            logger.Info(string.Format("Для {0} отчетов записан FileName", count));
                        }
                    }
                }
            }

            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Builds the converter graph behind the documents creator. One classification provider,
        /// reading resources from the installation location, is shared by the form getter and the
        /// factory, and the period and properties converters are shared across the document
        /// converters.
        /// </summary>
        private IKELiteDocumentsCreator CreateDocumentsCreator()
        {
            var classificationProvider = new LazyUpdatableClassificationProvider(new LocalClassificationResourcesManager(new ClassificationResourcesLocator(TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations.ApplicationLocation.InstallationLocation), new ClassificationVersionParser()));
            var propertiesConverter = new AdditionalPropertiesConverter();
            var periodConverter = new DatePeriodConverter();
            var taxPayerConverter = new TaxPayerConverter();
            var formsGetter = new LandaNexFormGetter(classificationProvider, new FormConverter());
            var landaNexSfrDocumentSectionExtractor = new LandaNexSfrDocumentSectionExtractor(formsGetter, new LandaNexSfrDocumentSubsectionsExtractor(new SfrPeriodParser(), periodConverter));
            var fnsDocumentConverter = new FnsDocumentConverter(propertiesConverter, periodConverter, taxPayerConverter);
            var fssDocumentConverter = new FssDocumentConverter(propertiesConverter, periodConverter);
            var ionDocumentConverter = new IonDocumentConverter(propertiesConverter, periodConverter, taxPayerConverter);
            var ionDocumentOldConverter = new IonDocumentOldConverter(propertiesConverter, periodConverter, taxPayerConverter);
            var pfrDocumentConverter = new PfrDocumentConverter(propertiesConverter, periodConverter);
            var statDocumentConverter = new StatDocumentConverter(propertiesConverter, periodConverter);
            var sfrDocumentConverter = new SfrDocumentConverter(propertiesConverter, formsGetter, landaNexSfrDocumentSectionExtractor, periodConverter);

            return new LandaNexDocumentsCreatorFactory(fnsDocumentConverter, fssDocumentConverter, ionDocumentConverter, ionDocumentOldConverter, pfrDocumentConverter, statDocumentConverter, sfrDocumentConverter, classificationProvider).Create();
        }

        /// <summary>
        /// Any exception while deriving the filename is logged with the document id, and the row is
        /// skipped. Exceptions from ExecuteNonQuery are not caught here and abort the whole run.
        /// </summary>
        void UpdateDocumentFilename(IKELiteDocumentsCreator landaNexDocumentsCreator, Guid id, byte[] reportContent, string mriCode, IDbCommand updateCommand)
        {
            string fileName;
            try
            {
                fileName = GetFileName(landaNexDocumentsCreator, reportContent, mriCode);
            }
            catch(Exception e)
            {
                logger.Error(string.Format("Для отчета не удалось получить FileName (Id='{0}').", id), e);
                return;
            }
            DbCommandHelper.SetParamValue(updateCommand, paramId, id, SqlDbType.UniqueIdentifier);
            DbCommandHelper.SetParamValue(updateCommand, paramFilename, fileName, SqlDbType.NVarChar);
            updateCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Decompresses the content, wraps it in a stream, passes the mri code (possibly null) in
        /// the input properties, and reads Filename from the resulting Fns document's
        /// AdditionalProperties.
        /// </summary>
        string GetFileName(IKELiteDocumentsCreator landaNexDocumentsCreator, byte[] compressedContent, string mriCode)
        {
            using (Stream documentStream = new MemoryStream(GetDecompressedContent(compressedContent)))
            {
                var inputProperties = new LandaNexInputProperties().AddMriCode(mriCode);
                return landaNexDocumentsCreator.GetLandaNexFnsDocument(documentStream, inputProperties).AdditionalProperties.Filename;
            }
        }

        /// <summary>
        /// Empty content bypasses gzip and reaches the parser as an empty stream. Any parse failure
        /// is then caught in UpdateDocumentFilename.
        /// </summary>
        byte[] GetDecompressedContent(byte[] compressedContent)
        {
            if(compressedContent.Length == 0)
                return compressedContent;
            return gzip.Decompress(compressedContent);
        }

        /// <summary>
        /// Both parameters are created empty and the command is prepared. UpdateDocumentFilename
        /// sets their values for each row.
        /// </summary>
        IDbCommand CreateUpdateDocumentFilenameCommand(IDbTransaction transaction)
        {
            var command = DbCommandHelper.CreateCommand(updateDocumentFilenameSql, transaction, DbService);
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramId, SqlDbType.UniqueIdentifier, DbService));
            command.Parameters.Add(DbCommandHelper.CreateDataParameter(paramFilename, SqlDbType.NVarChar, DbService));
            command.Prepare();
            return command;
        }
    }
}
