/*
 * Maps each internal ION circulation status to the UI status shown for it. Several internal states
 * share one UI entry; for example, Delivered, Protocol and Accepted all show as the delivered
 * entry.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public static class FnsIonDCStatusConverter
    {
        /// <summary>
        /// Values are references to the FnsIonDCStatuses objects, so a lookup returns that same
        /// shared object, not a new one.
        /// </summary>
        private static readonly Dictionary<FnsIonDCStatus, FnsIonDCUIStatus> dictionary = new Dictionary<FnsIonDCStatus, FnsIonDCUIStatus>
        {
            { FnsIonDCStatus.New, FnsIonDCStatuses.Unprocessed },
            { FnsIonDCStatus.CheckedErrors, FnsIonDCStatuses.CheckedErrors },
            { FnsIonDCStatus.CheckedWarnings, FnsIonDCStatuses.CheckedWarnings },
            { FnsIonDCStatus.CheckedOK, FnsIonDCStatuses.CheckedOK },
            { FnsIonDCStatus.Sent, FnsIonDCStatuses.Send },
            { FnsIonDCStatus.Delivered, FnsIonDCStatuses.Delivered },
            { FnsIonDCStatus.DeliveredFailed, FnsIonDCStatuses.Rejected },
            { FnsIonDCStatus.Protocol, FnsIonDCStatuses.Delivered },
            { FnsIonDCStatus.Accepted, FnsIonDCStatuses.Delivered },
            { FnsIonDCStatus.AcceptanceFailed, FnsIonDCStatuses.Rejected },
            { FnsIonDCStatus.Response, FnsIonDCStatuses.Response },
            { FnsIonDCStatus.Rejected, FnsIonDCStatuses.Rejected }
        };

        public static FnsIonDCUIStatus GetDCStatus(FnsIonDCStatus status)
        {
            FnsIonDCUIStatus result;
            if (dictionary.TryGetValue(status, out result))
            {
                // Overwrites Status on the shared object. For a shared entry this keeps the
                // internal status looked up last; for example, asking for Accepted and then
                // Protocol leaves the delivered entry holding Protocol.
                result.Status = status;
                return result;
            }

            // A status missing from the table ends here with an ApplicationException that names
            // it.
            throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
        }
    }
}
