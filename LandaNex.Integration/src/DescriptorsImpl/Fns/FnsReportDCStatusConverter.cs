/*
 * Maps an FNS report circulation's UI status to a fixed text code by testing it against eleven
 * CommonDCUIStatuses values in turn. Each code is the status field's name with a lower-case first
 * letter, such as CheckedOK giving checkedOK.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsReportDCStatusConverter : IDCStatusConverter
    {
        public string ConvertForIntegration(DCUIStatus dCUIStatus)
        {
            // Tests use the == operator, so matching follows whatever == means for DCUIStatus, and
            // the first branch that matches returns.
            if (dCUIStatus == CommonDCUIStatuses.New)
            {
                return "new";
            }
            if (dCUIStatus == CommonDCUIStatuses.CheckProcessing)
            {
                return "checkProcessing";
            }
            if (dCUIStatus == CommonDCUIStatuses.CheckedErrors)
            {
                return "checkedErrors";
            }
            if (dCUIStatus == CommonDCUIStatuses.CheckedWarnings)
            {
                return "checkedWarnings";
            }
            if (dCUIStatus == CommonDCUIStatuses.CheckedOK)
            {
                return "checkedOK";
            }
            if (dCUIStatus == CommonDCUIStatuses.Sent)
            {
                return "sent";
            }
            if (dCUIStatus == CommonDCUIStatuses.Delivered)
            {
                return "delivered";
            }
            if (dCUIStatus == CommonDCUIStatuses.Processed)
            {
                return "processed";
            }
            if (dCUIStatus == CommonDCUIStatuses.ProcessedWarning)
            {
                return "processedWarning";
            }
            if (dCUIStatus == CommonDCUIStatuses.NotProcessed)
            {
                return "notProcessed";
            }
            if (dCUIStatus == CommonDCUIStatuses.NonFormalProtocol)
            {
                return "nonFormalProtocol";
            }
            // Any status without a branch ends here instead of falling back to a default code, so
            // a new status needs its own branch.
            throw new ArgumentOutOfRangeException("dCUIStatus");
        }
    }
}
