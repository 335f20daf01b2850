/*
 * Sets the status of an SFR report document circulation from one of two sources. The first source
 * is the docflow's transactions: they are ordered newest first by a comparer made for the docflow
 * type, with creation date as the tie-breaker, and the first transaction whose type the detector
 * counts for status decides the status. The second source is a pre-check result, which maps one to
 * one onto a checked status. Both paths write the status only through the report circulation
 * manager. A docflow with no transaction that counts for status, or an unknown check result, ends
 * in an ApplicationException and no status is written.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public class SfrReportDCStatusUpdater : ISfrReportDCStatusUpdater
    {
        public SfrReportDCStatusUpdater(
            [NotNull] IKELiteDocflowTransactionsComparerFactory transactionsComparerFactory,
            [NotNull] ISfrDCStatusDetector sfrDCStatusDetector,
            [NotNull] ISfrReportDcManager sfrManager)
        {
            this.transactionsComparerFactory = transactionsComparerFactory ?? throw new ArgumentNullException(nameof(transactionsComparerFactory));
            this.sfrDCStatusDetector = sfrDCStatusDetector ?? throw new ArgumentNullException(nameof(sfrDCStatusDetector));
            this.sfrManager = sfrManager ?? throw new ArgumentNullException(nameof(sfrManager));
        }

        public void Update(ISfrReportDC sfrDc, LandaNexDocflow docflow)
        {
            if (sfrDc == null)
            {
                throw new ArgumentNullException(nameof(sfrDc));
            }

            if (docflow == null)
            {
                throw new ArgumentNullException(nameof(docflow));
            }

            // The comparer orders transactions first. CreationDate only breaks ties, so for two
            // transactions the comparer ranks equal, created at 10:00 and 10:05, the 10:05 one
            // comes first. Transactions whose type does not count for status are skipped, not
            // taken as the latest.
            var latestTransaction = docflow.Transactions
                                           .OrderByDescending(transaction => transaction, transactionsComparerFactory.Create(docflow.Type))
                                           .ThenByDescending(transaction => transaction.CreationDate)
                                           .FirstOrDefault(transaction => sfrDCStatusDetector.IsUsedToCalculateStatus(transaction.Type));

            if (latestTransaction == null)
            {
                throw new ApplicationException("Не удалось найти ни одной полностью сохраненной транзакции при определении статуса документооборота.");
            }

            SfrReportDCStatus status = sfrDCStatusDetector.Detect(latestTransaction.Type);

            sfrManager.SetStatus(sfrDc, status);
        }

        /// <summary>
        /// Unlike the docflow overload, this one does not check its arguments before use.
        /// </summary>
        public void Update(ISfrReportDC dc, LandaNexCheckResult result)
        {
            SfrReportDCStatus status = ConvertCheckStatus(result);

            sfrManager.SetStatus(dc, status);
        }

        private SfrReportDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            switch (checkResult)
            {
                case LandaNexCheckResult.Error: return SfrReportDCStatus.CheckedErrors;
                case LandaNexCheckResult.Warning: return SfrReportDCStatus.CheckedWarnings;
                case LandaNexCheckResult.OK: return SfrReportDCStatus.CheckedOK;
                // Any result other than the three listed, such as a new enum member, is rejected
                // here rather than mapped to a default status.
                default: throw new ApplicationException("Неизвестный статус протокола предварительной проверки спецоператором связи.");
            }
        }

        private readonly IKELiteDocflowTransactionsComparerFactory transactionsComparerFactory;

        private readonly ISfrDCStatusDetector sfrDCStatusDetector;

        private readonly ISfrReportDcManager sfrManager;
    }
}
