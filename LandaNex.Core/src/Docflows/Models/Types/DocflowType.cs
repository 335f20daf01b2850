/*
 * Docflow type identifiers that DocflowTypeDetector returns for each DCType, each one a fixed urn
 * string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    public static class DocflowType
    {
        /// <summary>
        /// Returned for DCType.Fns.
        /// </summary>
        public static string Fns534Report { get; } = "urn:docflow:fns534-report";
        public static string PfrReport { get; } = "urn:docflow:pfr-report";
        public static string SfrReport { get; } = "urn:docflow:sfr-report";
        public static string FssReport { get; } = "urn:docflow:fss-report";
        public static string StatReport { get; } = "urn:docflow:stat-report";
        /// <summary>
        /// PfrLetter and PfrCuLetter are returned together for DCType.Letter.
        /// </summary>
        public static string PfrLetter { get; } = "urn:docflow:pfr-letter";
        public static string PfrCuLetter { get; } = "urn:docflow:pfr-cu-letter";
        public static string Fns534Ion { get; } = "urn:docflow:fns534-ion";
        public static string Fns534Submission { get; } = "urn:docflow:fns534-submission";
    }
}
