/*
 * Maps the type string of an FSS report transaction to the status stored for its document
 * circulation. FssStatusUpdater calls it with the type of the last fully saved transaction. Six
 * known types map to five statuses, and any other type raises an exception instead of falling back
 * to a default.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Fss
{
    public class FssDCStatusDetector : IFssDCStatusDetector
    {
        public FssDCStatus Detect(string transactionType)
        {
            if(transactionType == null)
            {
                throw new ArgumentNullException("transactionType");
            }

            if(transactionType == TransactionType.FssReport.Report)
            {
                return FssDCStatus.Sent;
            }
            if(transactionType == TransactionType.FssReport.AcceptanceResult)
            {
                return FssDCStatus.Delivered;
            }
            if(transactionType == TransactionType.FssReport.Error)
            {
                return FssDCStatus.DeliveryFailed;
            }
            if(transactionType == TransactionType.FssReport.ProcessingResultPositive)
            {
                return FssDCStatus.Processed;
            }
            // Both the suppositive and the negative processing results map to ProcessingFailed, so
            // only a positive processing result yields Processed.
            if(transactionType == TransactionType.FssReport.ProcessingResultSuppositive)
            {
                return FssDCStatus.ProcessingFailed;
            }
            if(transactionType == TransactionType.FssReport.ProcessingResultNegative)
            {
                return FssDCStatus.ProcessingFailed;
            }

            // The checks above use ordinal string equality against the type constants, so a type
            // that differs only in case or whitespace also ends up here.
            throw new ArgumentException(@"Неизвестный тип транзакции: '" + transactionType + @"'", "transactionType");
        }
    }
}
