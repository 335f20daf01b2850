/*
 * Formats nullable dates as round-trip ISO strings for SFR descriptions. The two methods differ
 * only in what they return for a missing value: an empty string or null.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrDescriptionDateTimeConverter : ISfrDescriptionDateTimeConverter
    {
        public string ConvertToIsoString(DateTime? dateTime)
        {
            if (dateTime.HasValue)
            {
                // The value first goes through AsUnspecified and is then written with the "O"
                // round-trip format specifier.
                return dateTime.Value.AsUnspecified().ToString("O");
            }

            return string.Empty;
        }

        /// <summary>
        /// For use where the caller must be able to tell a missing date from an empty string.
        /// </summary>
        [CanBeNull]
        public string ConvertToIsoStringOrDefault(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }
            
            return dateTime.GetValueOrDefault().AsUnspecified().ToString("O");
        }
    }
}
