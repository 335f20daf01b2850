/*
 * Maps the 534-report format-4 document-type URNs to the extern API's short document-type names.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries.Report534
{
    public class DocumentTypes : ExternParamsConverter<string, string>
    {
        public DocumentTypes() : base(document4ToExternDictionary)
        {
        }

        /// <summary>
        /// The URNs are the TExtern keys, so GetFormat4("urn:document:report534-report") gives
        /// "report" and GetExtern goes back. Every value is distinct, so the reverse direction is
        /// unambiguous. Note the pairings of "processing-result-precise" with
        /// "processingResultNegative" and of "report534-receipt" with "deliveryNotification".
        /// </summary>
        private static readonly IDictionary<string, string> document4ToExternDictionary = new Dictionary<string, string>
        {
            {"urn:document:report534-report", "report"},
            {"urn:document:report534-report-attachment", "reportAttachment"},
            {"urn:document:report534-warrant", "warrant"},
            {"urn:document:report534-date-confirmation", "reportDateConfirmation"},
            {"urn:document:error", "errorMessage"},
            {"urn:document:error-notification", "errorNotification"},
            {"urn:document:report534-acceptance-result-positive", "acceptanceResultPositive"},
            {"urn:document:report534-acceptance-result-negative", "acceptanceResultNegative"},
            {"urn:document:report534-processing-result-ok", "processingResultPositive"},
            {"urn:document:report534-processing-result-precise", "processingResultNegative"},
            {"urn:document:report534-acceptance-result-2ndfl-protocol", "acceptanceResult2NdflProtocol"},
            {"urn:document:report534-acceptance-result-2ndfl-registry", "acceptanceResult2NdflRegistry"},
            {"urn:document:report534-receipt", "deliveryNotification"},
        };
    }
}
