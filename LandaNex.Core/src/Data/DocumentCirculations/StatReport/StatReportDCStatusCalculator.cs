/*
 * Computes the stat-report circulation status by giving the base calculator a map from document
 * kinds to statuses and transaction names. Date confirmations map to Sent, and provider check
 * results map to a Checked status read from their content. Report delivery notifications map to
 * Delivered, and processing protocols map to ProtocolSuccess or ProtocolFailed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportDCStatusCalculator : DCStatusCalculator<StatReportDCStatus>
    {
        public StatReportDCStatusCalculator() : base(new StatReportStatusMap())
        {
        }

        private class StatReportStatusMap : DocumentAndStatusMap<StatReportDCStatus>
        {
            private const string FakeProcessingResultTransaction = "statreport-processing-result";//синтетическая транзакция, конец проверки СОС
            private const string FakeCheckingResultTransaction = "statreport-checking-result";//синтетическая транзакция, принял ли провайдер подтверждение даты отправки (из которой мы узнаем результат проверки)

            public StatReportStatusMap()
            {
                Add<StatReportDateConfirmationDocument>(StatReportDCStatus.Sent, "urn:transaction:statreport-report");
                // The status comes from the protocol's CheckResult, so computing it parses the
                // stored protocol content.
                Add<StatReportProviderProtocolDocument>(doc => GetStatus((StatReportProviderProtocolDocument)doc), FakeCheckingResultTransaction);
                // This entry is chosen by predicate rather than by type: any document for which
                // IsNotificationFor<StatReportDocument> is true counts as Delivered.
                Add(document => document.IsNotificationFor<StatReportDocument>(), StatReportDCStatus.Delivered, "urn:transaction:statreport-receipt-report-cu");
                // All protocol versions share one synthetic transaction. Only the V1 and V2
                // positive documents give ProtocolSuccess; the V2 conditional-positive and reject
                // documents give ProtocolFailed.
                Add<StatReportProtocolPositiveDocument>(StatReportDCStatus.ProtocolSuccess, FakeProcessingResultTransaction);
                Add<StatReportProtocolNegativeDocument>(StatReportDCStatus.ProtocolFailed, FakeProcessingResultTransaction);
                Add<StatReportProtocolV2PositiveDocument>(StatReportDCStatus.ProtocolSuccess, FakeProcessingResultTransaction);
                Add<StatReportProtocolV2NegativeDocument>(StatReportDCStatus.ProtocolFailed, FakeProcessingResultTransaction);
                Add<StatReportProtocolV2ConditionalPositiveDocument>(StatReportDCStatus.ProtocolFailed, FakeProcessingResultTransaction);
                Add<StatReportProtocolV2RejectDocument>(StatReportDCStatus.ProtocolFailed, FakeProcessingResultTransaction);
            }

            private StatReportDCStatus GetStatus(StatReportProviderProtocolDocument protocolDocument)
            {
                // Error, Warning and OK map to CheckedErrors, CheckedWarnings and CheckedOK
                // respectively.
                switch(protocolDocument.CheckResult)
                {
                case LandaNexCheckResult.Error:
                    return StatReportDCStatus.CheckedErrors;
                case LandaNexCheckResult.Warning:
                    return StatReportDCStatus.CheckedWarnings;
                case LandaNexCheckResult.OK:
                    return StatReportDCStatus.CheckedOK;
                default:
                    // A new value of LandaNexCheckResult must be added here, or the status
                    // calculation will throw.
                    throw new ApplicationException("Неизвестный статус протокола предварительной проверки спецоператором связи.");
                }
            }
        }
    }
}
