/*
 * Maps format-4 document-type URNs to the short document-type names of the extern API v2.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class ApiV2DocumentTypesConverter : ExternParamsConverter<string, string>
    {
        public ApiV2DocumentTypesConverter()
            : base(document4ToExternDictionary)
        {
        }

        /// <summary>
        /// The URNs are the TExtern keys, so GetFormat4 takes a URN and returns the short name. The
        /// mapping is many-to-one, since both "report" and "reportAttachment" appear twice, so a
        /// short name alone does not tell which URN it came from.
        /// </summary>
        private static readonly IDictionary<string, string> document4ToExternDictionary = new Dictionary<string, string>
        {
            {"urn:document:stat-report", "urn:document:statreport-report"},
            {"urn:document:fss-report", "report"},
            {"urn:document:fns534-report", "report"},
            {"urn:document:fns534-report-attachment", "reportAttachment"},
            {"urn:document:fns534-report-attachment-info", "reportAttachment"},
            {"urn:document:fns534-report-warrant", "warrant"}
        };
    }
}
