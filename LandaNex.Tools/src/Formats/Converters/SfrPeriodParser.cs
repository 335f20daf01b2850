/*
 * Holds one SFR period as read from JSON and parses it from a string with Json.NET.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using Newtonsoft.Json;

    #endregion

    /// <summary>
    /// All members are strings, so dates and the correction number stay as text. Json.NET fills
    /// them by property name.
    /// </summary>
    public class SfrPeriod
    {
        public string AccountingPeriodBegin { get; set; }
        public string AccountingPeriodEnd { get; set; }
        public string CorrectionPeriodBegin { get; set; }
        public string CorrectionPeriodEnd { get; set; }
        public string CorrectionType { get; set; }
        public string NumCor { get; set; }
    }

    public class SfrPeriodParser : ISfrPeriodParser
    {
        /// <summary>
        /// Returns null for JSON that is only "null" or empty, which the extractor skips.
        /// </summary>
        public SfrPeriod DeserializeFrom(string periodValue)
        {
            if(periodValue == null)
                throw new ArgumentNullException("periodValue");
            return JsonConvert.DeserializeObject<SfrPeriod>(periodValue);
        }
    }
}
