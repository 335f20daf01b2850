/*
 * Sets the status of a statistics-report docflow, either from a status calculator or from a
 * pre-check result, and writes it through the report DC manager.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Stat
{
    public class StatDCStatusUpdater : IDCStatusUpdater<IStatReportDC>
    {
        public StatDCStatusUpdater(IStatReportDCManager statReportDcManager, IDCStatusCalculator<StatReportDCStatus> dcStatusCalculator)
        {
            this.statReportDcManager = statReportDcManager;
            this.dcStatusCalculator = dcStatusCalculator;
        }
        
        public void UpdateDCStatus(IStatReportDC dc)
        {
            // The calculator may return no status. In that case the DC is left as it is and the
            // manager is not called.
            var statusType = dcStatusCalculator.Calculate(dc);
            if (statusType.HasValue)
                statReportDcManager.ChangeStatus(dc, statusType.Value);
        }

        public void UpdateDCStatus(IStatReportDC dc, LandaNexCheckResult result)
        {
            // A pre-check result always produces either a status or an exception; unlike the
            // overload above, there is no case that skips the update.
            var status = ConvertCheckStatus(result);
            statReportDcManager.ChangeStatus(dc, status);
        }

        private StatReportDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            // The mapping is fixed, so a new LandaNexCheckResult value needs its own case here, or
            // updates with that value will throw.
            switch (checkResult)
            {
                case LandaNexCheckResult.Error:
                    return StatReportDCStatus.CheckedErrors;
                case LandaNexCheckResult.Warning:
                    return StatReportDCStatus.CheckedWarnings;
                case LandaNexCheckResult.OK:
                    return StatReportDCStatus.CheckedOK;
                default:
                    // Any LandaNexCheckResult value not listed above stops the update with this
                    // exception, so no status is set.
                    throw new ApplicationException("Неизвестный статус протокола предварительной проверки спецоператором связи.");
            }
        }
        
        /// <summary>
        /// Both fields are set once in the constructor without a null check, so a null dependency
        /// only surfaces when an update runs.
        /// </summary>
        private readonly IStatReportDCManager statReportDcManager;
        private readonly IDCStatusCalculator<StatReportDCStatus> dcStatusCalculator;
    }
}
