/*
 * Maps 534-report format-4 transaction-type URNs to the extern API's short transaction-type names.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries.Report534
{
    public class TransactionTypes : ExternParamsConverter<string, string>
    {
        public TransactionTypes() : base(dictionary)
        {
        }

        /// <summary>
        /// Several URNs share a value. The acceptance-result positive and negative URNs both give
        /// "acceptanceResult", and processing-result ok and precise both give "processingResult". A
        /// URN-to-name lookup is therefore exact, but a name such as "acceptanceResult" does not
        /// carry whether the result was positive or negative.
        /// </summary>
        private static readonly IDictionary<string, string> dictionary = new Dictionary<string, string>
            {
                {"urn:transaction:report534-report", "report"},
                {"urn:transaction:report534-receipt-report-cu", "reportDeliveryNotification"},
                {"urn:transaction:report534-receipt-date-confirmation-abonent", "reportConfirmationDeliveryNotification"},
                {"urn:transaction:error", "error"},
                {"urn:transaction:error-notification", "errorNotification"},
                {"urn:transaction:report534-acceptance-result-positive", "acceptanceResult"},
                {"urn:transaction:report534-acceptance-result-negative", "acceptanceResult"},
                {"urn:transaction:report534-receipt-acceptance-result-abonent", "acceptanceResultDeliveryNotification"},
                {"urn:transaction:report534-processing-result-ok", "processingResult"},
                {"urn:transaction:report534-processing-result-precise", "processingResult"},
                {"urn:transaction:report534-receipt-processing-result-abonent", "processingResultDeliveryNotification"},
                {"urn:transaction:report534-acceptance-result-2ndfl", "acceptanceResult2Ndfl"},
                {"urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent", "acceptanceResult2NdflDeliveryNotification"},
            };
    }
}
