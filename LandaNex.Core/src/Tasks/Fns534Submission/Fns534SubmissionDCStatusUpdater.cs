/*
 * Sets the status of an FNS 534 submission circulation through the injected manager, in one of two
 * ways. The first overload asks the status calculator and writes only when it yields a value. The
 * second maps a check result straight to one of three "checked" statuses and always writes.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission
{
    public class Fns534SubmissionDCStatusUpdater : IDCStatusUpdater<IFns534SubmissionDC>
    {
        public Fns534SubmissionDCStatusUpdater([NotNull] IFns534SubmissionDCManager dcManager, [NotNull] IDCStatusCalculator<Fns534SubmissionDCStatus> dcStatusCalculator)
        {
            this.dcManager = dcManager ?? throw new ArgumentNullException("dcManager");
            this.dcStatusCalculator = dcStatusCalculator ?? throw new ArgumentNullException("dcStatusCalculator");
        }

        public void UpdateDCStatus(IFns534SubmissionDC dc)
        {
            // A null from the calculator means no change is needed, and the current status is left
            // as it is.
            var status = dcStatusCalculator.Calculate(dc);
            if (status.HasValue)
                dcManager.ChangeStatus(dc, status.Value);
        }

        public void UpdateDCStatus(IFns534SubmissionDC dc, LandaNexCheckResult result)
        {
            // An unmapped result throws here before ChangeStatus is reached, so the stored status
            // stays untouched.
            var status = ConvertCheckStatus(result);
            dcManager.ChangeStatus(dc, status);
        }

        /// <summary>
        /// This is a one-to-one mapping: Error becomes CheckedErrors, Warning becomes
        /// CheckedWarnings and OK becomes CheckedOK.
        /// </summary>
        private static Fns534SubmissionDCStatus ConvertCheckStatus(LandaNexCheckResult checkResult)
        {
            switch (checkResult)
            {
            case LandaNexCheckResult.Error:
                return Fns534SubmissionDCStatus.CheckedErrors;
            case LandaNexCheckResult.Warning:
                return Fns534SubmissionDCStatus.CheckedWarnings;
            case LandaNexCheckResult.OK:
                return Fns534SubmissionDCStatus.CheckedOK;
            // This branch catches any other value, such as an integer cast to the enum, and
            // reports it as an ApplicationException rather than choosing a status.
            default:
                throw new ApplicationException("Неизвестное значение CheckResult");
            }
        }

        private readonly IFns534SubmissionDCManager dcManager;
        private readonly IDCStatusCalculator<Fns534SubmissionDCStatus> dcStatusCalculator;
    }
}
