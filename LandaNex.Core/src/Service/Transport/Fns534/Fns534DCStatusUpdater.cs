/*
 * Sets the status of a 534 report docflow through the report manager in one of two ways. The
 * one-argument overload asks the status calculator for a new status and writes it only when one is
 * returned. The overload taking a check result maps that result onto one of the three checked
 * statuses and always writes it. Both overloads change state only through the manager's
 * ChangeStatus call.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534
{
    public class Fns534DCStatusUpdater : IDCStatusUpdater<IFns534ReportDC>
    {
        public Fns534DCStatusUpdater(IFns534ReportManager fnsManager, IDCStatusCalculator<Fns534ReportDCStatus> dcStatusCalculator)
        {
            this.fnsManager = fnsManager;
            this.dcStatusCalculator = dcStatusCalculator;
        }

        public void UpdateDCStatus(IFns534ReportDC dc)
        {
            var newStatus = dcStatusCalculator.Calculate(dc);
            // A null from the calculator means no change is needed, so ChangeStatus is skipped and
            // the docflow keeps its current status.
            if(newStatus != null)
                fnsManager.ChangeStatus(dc, newStatus.Value);
        }

        public void UpdateDCStatus(IFns534ReportDC dc, LandaNexCheckResult result)
        {
            // An unknown check result throws during conversion, before the manager is called, so
            // the status is not changed in that case.
            var status = ConvertCheckStatus(result);
            fnsManager.ChangeStatus(dc, status);
        }

        /// <summary>
        /// Maps each check result onto its checked status, for example Warning becomes
        /// CheckedWarnings. Any value outside the three listed cases throws ApplicationException.
        /// </summary>
        private static Fns534ReportDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            switch(checkResult)
            {
            case LandaNexCheckResult.Error:
                return Fns534ReportDCStatus.CheckedErrors;
            case LandaNexCheckResult.Warning:
                return Fns534ReportDCStatus.CheckedWarnings;
            case LandaNexCheckResult.OK:
                return Fns534ReportDCStatus.CheckedOK;
            default:
                throw new ApplicationException("Неизвестное значение CheckResult");
            }
        }

        private readonly IDCStatusCalculator<Fns534ReportDCStatus> dcStatusCalculator;
        private readonly IFns534ReportManager fnsManager;
    }
}
