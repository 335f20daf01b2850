/*
 * Maps the five FnsIonDCStatuses values to lower-case text codes and throws
 * ArgumentOutOfRangeException for anything else. FnsIonDCDescriptor stores the result as its
 * Status.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal class FnsIonDCStatusConverter : IDCStatusConverter
    {
        public string ConvertForIntegration(DCUIStatus dCUIStatus)
        {
            // Checks run in order and the first match returns; a status from another set has no
            // branch here unless it equals one of these five.
            if (dCUIStatus == FnsIonDCStatuses.Unprocessed)
            {
                return "unprocessed";
            }
            if (dCUIStatus == FnsIonDCStatuses.Send)
            {
                return "send";
            }
            if (dCUIStatus == FnsIonDCStatuses.Delivered)
            {
                return "delivered";
            }
            if (dCUIStatus == FnsIonDCStatuses.Response)
            {
                return "response";
            }
            if (dCUIStatus == FnsIonDCStatuses.Rejected)
            {
                return "rejected";
            }
            throw new ArgumentOutOfRangeException("DCUIStatus");
        }
    }
}
