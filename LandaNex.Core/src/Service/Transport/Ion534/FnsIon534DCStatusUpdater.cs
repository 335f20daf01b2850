/*
 * Sets the status of an ION 534 circulation through the ION manager. One overload applies a status
 * worked out by a calculator. The other maps a check result onto one of three checked statuses. No
 * status is kept here; every change goes through fnsIonManager.ChangeStatus.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534
{
    public class FnsIon534DCStatusUpdater : IDCStatusUpdater<IFnsIonDC>
    {
        public FnsIon534DCStatusUpdater(IFnsIonManager fnsIonManager, IDCStatusCalculator<FnsIonDCStatus> dcStatusCalculator)
        {
            this.fnsIonManager = fnsIonManager;
            this.dcStatusCalculator = dcStatusCalculator;
        }

        public void UpdateDCStatus(IFnsIonDC dc)
        {
            // The calculator returns a nullable status. A null result leaves the current status
            // untouched.
            var calculatedStatus = dcStatusCalculator.Calculate(dc);
            if (calculatedStatus.HasValue)
                fnsIonManager.ChangeStatus(dc, calculatedStatus.Value);
        }

        public void UpdateDCStatus(IFnsIonDC dc, LandaNexCheckResult checkResult)
        {
            // Example: LandaNexCheckResult.Warning maps to FnsIonDCStatus.CheckedWarnings and is
            // then applied without any further condition.
            var status = ConvertCheckStatus(checkResult);
            fnsIonManager.ChangeStatus(dc, status);
        }

        /// <summary>
        /// This mapping is one-to-one. Error maps to CheckedErrors, Warning to CheckedWarnings and
        /// OK to CheckedOK.
        /// </summary>
        private static FnsIonDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            switch (checkResult)
            {
            case LandaNexCheckResult.Error:
                return FnsIonDCStatus.CheckedErrors;
            case LandaNexCheckResult.Warning:
                return FnsIonDCStatus.CheckedWarnings;
            case LandaNexCheckResult.OK:
                return FnsIonDCStatus.CheckedOK;
            // A new LandaNexCheckResult value must be added to this switch, or status updates for it
            // will throw.
            default:
                throw new ApplicationException("Неизвестное значение CheckResult");
            }
        }

        private readonly IFnsIonManager fnsIonManager;
        private readonly IDCStatusCalculator<FnsIonDCStatus> dcStatusCalculator;
    }
}
