/*
 * Converts report correction types between the Russian names used in LandaNex and the URN strings
 * used by the DC API, in both directions, from one static table. The reverse table is derived from
 * the forward table, so adding a pair to the forward table updates both directions. Both
 * directions fall back to the initial correction type when a value is not in the table; only a
 * null DC API value is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public class PFRCorrectionTypeConverter : IPFRCorrectionTypeConverter
    {
        /// <summary>
        /// A null or unknown name, including one that differs only in letter case, falls back to
        /// the URN for "Исходная", so callers always get a valid DC API value.
        /// </summary>
        public string ToDcApiCorrectionType(string landaNexCorrectionType)
        {
            if (landaNexCorrectionType == null)
            {
                return landanexToDcApiTypesMap["Исходная"];
            }

            if (!landanexToDcApiTypesMap.TryGetValue(landaNexCorrectionType, out string correctionType))
            {
                return landanexToDcApiTypesMap["Исходная"];
            }

            return correctionType;
        }

        /// <summary>
        /// Reverse lookup: an unknown URN maps to "Исходная", but null throws.
        /// </summary>
        public string ToLandaNexCorrectionType(string dcapiCorrectionType)
        {
            if (dcapiCorrectionType == null)
            {
                throw new ArgumentNullException(nameof(dcapiCorrectionType));
            }

            if (!dcApiToLandanexTypesMap.TryGetValue(dcapiCorrectionType, out string correctionType))
            {
                return "Исходная";
            }

            return correctionType;
        }

        /// <summary>
        /// Keys use the default ordinal, case-sensitive comparer, and each URN value must stay
        /// unique or building the reverse map below fails.
        /// </summary>
        private static readonly Dictionary<string, string> landanexToDcApiTypesMap = new Dictionary<string, string>
            {
                {"Исходная", "urn:pfr-report-correction-type:initial"},
                {"Корректирующая", "urn:pfr-report-correction-type:corrective"},
                {"Отменяющая", "urn:pfr-report-correction-type:abrogative"},
                {"Дополняющая", "urn:pfr-report-correction-type:additional"},
                {"Назначение пенсии", "urn:pfr-report-correction-type:pension-assignment"},
                {"Особая", "urn:pfr-report-correction-type:special"},
            };

        /// <summary>
        /// Static initializers run in textual order, so this field must stay below the forward map;
        /// moved above it, ToDictionary would run on null and the type would fail to initialize.
        /// </summary>
        private static readonly Dictionary<string, string> dcApiToLandanexTypesMap = landanexToDcApiTypesMap.ToDictionary(x => x.Value, x => x.Key);
    }
}
