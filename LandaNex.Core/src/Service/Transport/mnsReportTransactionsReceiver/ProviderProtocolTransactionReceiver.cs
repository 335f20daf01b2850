/*
 * Handles provider protocol transactions: it attaches the provider protocol to an existing report
 * circulation with the package time and sets the circulation status from the protocol's check
 * result. Unlike the protocol handler, it leaves the inspection untouched.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.mnsReportTransactionsReceiver
{
    internal class ProviderProtocolTransactionReceiver : TransactionReceiver
    {
        public override bool IsMatched(MNSReportTransactionInfo transactionInfo)
        {
            return transactionInfo.TransactionType.Equals(MNSReportDC.TransactionTypes.ProviderProtocol);
        }

        protected override IDocument ReceiveInternal(MNSReportTransactionInfo transactionInfo, PackageInfo packageInfo)
        {
            // The circulation must already exist; GetDC, unlike FindDC, is marked never to return
            // null.
            var mnsReportDC = GetDC(transactionInfo);
            var documentProxy = CreateDocumentProxy(transactionInfo);
            var providerProtocol = MNSReportManager.AddProviderProtocol(mnsReportDC, documentProxy, packageInfo.PackageDateTime);
            MNSReportManager.ChangeStatus(mnsReportDC, GetProviderProtocolStatus(providerProtocol));
            return providerProtocol;
        }

        /// <summary>
        /// Maps Error to CheckedErrors, Warning to CheckedWarnings and OK to CheckedOK. Any other
        /// value throws, and because this runs after AddProviderProtocol, the protocol is already
        /// attached while the status stays as it was.
        /// </summary>
        private Fns534ReportDCStatus GetProviderProtocolStatus(ProviderProtocol providerProtocol)
        {
            switch (providerProtocol.CheckResult)
            {
                case LandaNexCheckResult.Error:
                    return Fns534ReportDCStatus.CheckedErrors;
                case LandaNexCheckResult.Warning:
                    return Fns534ReportDCStatus.CheckedWarnings;
                case LandaNexCheckResult.OK:
                    return Fns534ReportDCStatus.CheckedOK;
                default:
                    throw new Exception(@"Неизвестное значение CheckResult");
            }
        }
    }
}
