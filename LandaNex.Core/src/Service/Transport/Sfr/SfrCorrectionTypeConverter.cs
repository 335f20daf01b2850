/*
 * Maps correction-type names to urn strings in two variants that differ only on null input. The
 * lookup uses the default case-sensitive string comparison, so "Initial" is treated as unknown.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public class SfrCorrectionTypeConverter : ISfrCorrectionTypeConverter
    {
        /// <summary>
        /// Returns the empty string for both null and unknown names; for example "corrective" gives
        /// "urn:sfr-report-correction-type:corrective" and "other" gives "".
        /// </summary>
        public string ToDcApiCorrectionType(string landaNexCorrectionType)
        {
            if (landaNexCorrectionType == null)
                return "";

            string dcApiCorrectionType;
            if (!types.TryGetValue(landaNexCorrectionType, out dcApiCorrectionType))
                return "";

            return dcApiCorrectionType;
        }

        /// <summary>
        /// Unlike ToDcApiCorrectionType, a null name gives null, so callers can tell a missing
        /// value apart; an unknown non-null name still gives "".
        /// </summary>
        public string ToDcApiCorrectionTypeOrDefault(string landaNexCorrectionType)
        {
            if (landaNexCorrectionType == null)
                return null;
            string dcApiCorrectionType;
            if (!types.TryGetValue(landaNexCorrectionType, out dcApiCorrectionType))
                return "";

            return dcApiCorrectionType;
        }

        /// <summary>
        /// Each key is a name from SfrCorrectionTypeNames, and each value is the urn ending in that
        /// same name.
        /// </summary>
        private static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            {SfrCorrectionTypeNames.Initial, "urn:sfr-report-correction-type:initial"},
            {SfrCorrectionTypeNames.Corrective, "urn:sfr-report-correction-type:corrective"},
            {SfrCorrectionTypeNames.Abrogative, "urn:sfr-report-correction-type:abrogative"},
            {SfrCorrectionTypeNames.Additional, "urn:sfr-report-correction-type:additional"},
            {SfrCorrectionTypeNames.PensionAssignment, "urn:sfr-report-correction-type:pension-assignment"},
            {SfrCorrectionTypeNames.Special, "urn:sfr-report-correction-type:special"},
        };

        private static class SfrCorrectionTypeNames
        {
            public const string Initial = "initial";
            public const string Corrective = "corrective";
            public const string Abrogative = "abrogative";
            public const string Additional = "additional";
            public const string PensionAssignment = "pension-assignment";
            public const string Special = "special";
        }
    }
}
