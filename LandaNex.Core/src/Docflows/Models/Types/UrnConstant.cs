/*
 * Holds one document type URN prefix for each docflow kind, all under the urn:document: scheme, as
 * const strings that are compiled into callers.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    public static class UrnConstant
    {
        public static class DocumentTypeUrnPrefix
        {
            /// <summary>
            /// Fns534 uses the fns534-report segment. The Ion and Submission kinds have their own
            /// separate entries.
            /// </summary>
            public const string Fns534 = "urn:document:fns534-report";
            public const string Fns534Ion = "urn:document:fns534-ion";
            public const string StatReport = "urn:document:stat-report";
            public const string FssReport = "urn:document:fss-report";
            public const string Fns534Submission = "urn:document:fns534-submission";
            public const string SfrReport = "urn:document:sfr-report";
            public const string PfrReport = "urn:document:pfr-report";
        }
    }
}
