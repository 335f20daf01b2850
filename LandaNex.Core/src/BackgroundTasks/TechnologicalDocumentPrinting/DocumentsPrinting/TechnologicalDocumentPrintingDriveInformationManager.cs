/*
 * Supplies the per-document drive information record used in technological printing: it reuses a
 * stored record when the database has one, and otherwise builds and saves a new one. It also
 * deletes these records for a batch of documents. Each database access goes through the query
 * executor, which resolves the record manager for that call.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DocumentsPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.TechnologicalDocumentPrinting.DocumentsPrinting
{
    public class TechnologicalDocumentPrintingDriveInformationManager : ITechnologicalDocumentPrintingDriveInformationManager
    {
        public TechnologicalDocumentPrintingDriveInformationManager([NotNull] IKELiteCoreSettings coreSettings, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            this.coreSettings = coreSettings ?? throw new ArgumentNullException(nameof(coreSettings));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        public DocumentToPrintDriveInformation GetOrCreateFor(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // A null lookup result falls through to creation, so this method adds no second record
            // while the first one is still found. The lookup and the save run as separate executor
            // calls, not in one transaction.
            return FindDriveInformationFor(document) ?? CreateDriveInformationFor(document);
        }

        public void RemoveFor(params IDocument[] documents)
        {
            // All removals share one transaction; an empty array runs the transaction with nothing
            // to remove.
            dbQueryExecutor.ExecuteInTransaction<IDocumentToPrintDriveInformationManager>(x => documents.ForEach(x.RemoveFor));
        }

        private DocumentToPrintDriveInformation FindDriveInformationFor(IDocument document)
        {
            return dbQueryExecutor.Execute<IDocumentToPrintDriveInformationManager, DocumentToPrintDriveInformation>(x => x.FindFor(document));
        }

        private DocumentToPrintDriveInformation CreateDriveInformationFor(IDocument document)
        {
            // The lifetime comes from settings in days; for example, a setting of 7 gives a
            // seven-day TimeSpan on the new record.
            var driveInformation = new DocumentToPrintDriveInformation(document, TimeSpan.FromDays(coreSettings.DriveContentsTtlSettings.FufLifetimeInDays));
            dbQueryExecutor.ExecuteInTransaction<IDocumentToPrintDriveInformationManager>(x => x.SaveOrUpdate(driveInformation));
            return driveInformation;
        }

        private readonly IKELiteCoreSettings coreSettings;
        private readonly IDBQueryExecutor dbQueryExecutor;
    }
}
