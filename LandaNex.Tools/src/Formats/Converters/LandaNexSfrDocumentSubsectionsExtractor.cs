/*
 * Builds SFR subsections from one section's properties. Each entry whose key starts with "Period"
 * holds a JSON period, which is parsed and converted into accounting and correction date periods
 * plus a correction type and number. Subsections keep the order of their Period entries.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;
    using System.Collections.Generic;

    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class LandaNexSfrDocumentSubsectionsExtractor : IKELiteSfrDocumentSubsectionsExtractor
    {
        public LandaNexSfrDocumentSubsectionsExtractor([NotNull] ISfrPeriodParser sfrPeriodParser,
                                                     [NotNull] IDatePeriodConverter datePeriodConverter)
        {
            if(sfrPeriodParser == null)
                throw new ArgumentNullException("sfrPeriodParser");
            this.sfrPeriodParser = sfrPeriodParser;
            if(datePeriodConverter == null)
                throw new ArgumentNullException("datePeriodConverter");
            this.datePeriodConverter = datePeriodConverter;
        }

        public List<LandaNexSfrDocumentSubsection> Extract(List<KeyValuePair<string, string>> additionalProperties)
        {
            List<LandaNexSfrDocumentSubsection> subsections = new List<LandaNexSfrDocumentSubsection>();
            foreach(KeyValuePair<string, string> pair in additionalProperties)
            {
                // The prefix test ignores case, so "period1" and "PERIOD" both qualify, while keys
                // such as Format or gfv are passed over.
                if(pair.Key.StartsWith("Period", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A null value makes the parser throw, and malformed JSON surfaces as a
                    // Json.NET exception. Either one stops the whole extraction.
                    SfrPeriod sfrPeriod = sfrPeriodParser.DeserializeFrom(pair.Value);
                    // A period that deserializes to nothing adds no subsection instead of failing.
                    if(sfrPeriod == null)
                        continue;
                    // Begin and end strings go to the converter as pairs, and the correction
                    // number is copied as text.
                    LandaNexSfrDocumentSubsection landaNexSfrDocumentSubsection = new LandaNexSfrDocumentSubsection
                        {
                            AccountingPeriod =
                                datePeriodConverter.ToLandaNexDatePeriod(sfrPeriod.AccountingPeriodBegin,
                                                                       sfrPeriod.AccountingPeriodEnd),
                            CorrectionPeriod =
                                datePeriodConverter.ToLandaNexDatePeriod(sfrPeriod.CorrectionPeriodBegin,
                                                                       sfrPeriod.CorrectionPeriodEnd),
                            CorrectionType = sfrPeriod.CorrectionType,
                            CorrectionNumber = sfrPeriod.NumCor
                        };
                    subsections.Add(landaNexSfrDocumentSubsection);
                }
            }
            return subsections;
        }

        private readonly ISfrPeriodParser sfrPeriodParser;
        private readonly IDatePeriodConverter datePeriodConverter;
    }
}
