/*
 * Turns a circulation's UI status into one of three integration status strings. Several UI
 * statuses collapse into one value; for example, CheckedWarnings and CheckProcessing both yield
 * "unprocessed". Any status not listed throws.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
    internal class PfrReportDCStatusConverter : IDCStatusConverter
    {

        public String ConvertForIntegration(DCUIStatus dCUIStatus)
        {
            if(dCUIStatus == CommonDCUIStatuses.New) return "unprocessed";
            if(dCUIStatus == CommonDCUIStatuses.Sent) return "sending";
            if(dCUIStatus == CommonDCUIStatuses.Delivered) return "received";
            if(dCUIStatus == CommonDCUIStatuses.CheckProcessing) return "unprocessed";
            if(dCUIStatus == CommonDCUIStatuses.CheckedErrors) return "unprocessed";
            if(dCUIStatus == CommonDCUIStatuses.CheckedWarnings) return "unprocessed";
            if(dCUIStatus == CommonDCUIStatuses.CheckedOK) return "unprocessed";
            if(dCUIStatus == CommonDCUIStatuses.Processed) return "protocol";
            if(dCUIStatus == CommonDCUIStatuses.NotProcessed) return "protocol";
            // Statuses outside the nine listed, including any added later, end here as
            // ArgumentOutOfRangeException.
            throw new ArgumentOutOfRangeException("DCUIStatus");
        }
    }
}
