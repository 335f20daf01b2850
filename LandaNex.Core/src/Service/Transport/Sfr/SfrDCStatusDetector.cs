/*
 * Derives a report DC status from a single transaction type and tells which transaction types
 * count towards that status.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public class SfrDCStatusDetector : ISfrDCStatusDetector
    {
        /// <summary>
        /// A suppositive protocol and a decline notice both give ProtocolNotPositive. Null throws
        /// ArgumentNullException, and any type not listed throws ArgumentException.
        /// </summary>
        public SfrReportDCStatus Detect(string transactionType)
        {
            if (transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));

            if (transactionType == TransactionType.SfrReport.Report)
                return SfrReportDCStatus.Send;
            if (transactionType == TransactionType.SfrReport.ReportAcknowledgement)
                return SfrReportDCStatus.Received;
            if (transactionType == TransactionType.SfrReport.ProtocolPositive)
                return SfrReportDCStatus.ProtocolPositive;
            if (transactionType == TransactionType.SfrReport.ProtocolSuppositive)
                return SfrReportDCStatus.ProtocolNotPositive;
            if (transactionType == TransactionType.SfrReport.DeclineNotice)
                return SfrReportDCStatus.ProtocolNotPositive;
            if (transactionType == TransactionType.SfrReport.ImpossibleDeliveryNotice)
                return SfrReportDCStatus.SendError;

            throw new ArgumentException("Неизвестный тип транзакции: '" + transactionType + "'", nameof(transactionType));
        }

        /// <summary>
        /// Returns false only for the provider and abonent protocol receipts. Detect has no branch
        /// naming these two types, so a caller that filters with this method first does not pass
        /// them to Detect.
        /// </summary>
        public bool IsUsedToCalculateStatus(string transactionType)
        {
            if (transactionType == null)
                throw new ArgumentNullException(nameof(transactionType));

            return transactionType != TransactionType.SfrReport.ProtocolProviderReceipt &&
                   transactionType != TransactionType.SfrReport.ProtocolAbonentReceipt;
        }
    }
}
