/*
 * Builds a StatDocument for an accounting-stat form from a flat property collection rather than
 * parsing content. Names fall back to the supplied form name, the period exists only when an
 * accounting year parses, and several identifier fields are fixed to null.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using TelnoVik.Formats.Helpers;

namespace TelnoVik.Formats.Stat
{
    public class FlashBuhStatPropertiesGetter
    {
        public static StatDocument GetDocument(int gfv, string formName, string shortFormName, NameValueCollection properties)
        {
            var accountingYear = properties["AccountingYear"];
            bool accountingYearParsed = int.TryParse(accountingYear, out var year);
            // A gfv of zero or less adds no Gfv entry; ReportingYear is added only if
            // AccountingYear parses.
            var additionalProperties = gfv <= 0
                ? new List<PropEntry>()
                : new List<PropEntry> { new PropEntry("Gfv", gfv.ToString()) };
            if (accountingYearParsed)
                additionalProperties.Add(new PropEntry("ReportingYear", year.ToString()));
            // Begin and end are read as DateTime tick counts, and a missing value counts as 0
            // ticks. With no parsable year the period is null.
            var period = accountingYearParsed
                ? new DatePeriod(new System.DateTime(long.Parse(properties["AccountingPeriodBegin"] ?? "0")), new System.DateTime(long.Parse(properties["AccountingPeriodEnd"] ?? "0")))
                : null;
            // A missing PeriodCode becomes 0; a non-numeric one makes int.Parse throw.
            var periodCode = int.Parse(properties["PeriodCode"] ?? "0");
    
            return new StatDocument(properties["FormName"] ?? formName,
                                    shortFormName,
                                    periodCode,
                                    properties["PeriodCode"],
                                    period.GetValidOrNull(),
                                    properties["AccountingPeriod"],
                                    properties["OKPO"],
                                    null,
                                    null,
                                    null,
                                    StatDocumentType.Report,
                                    properties["CorrectFileName"],
                                    additionalProperties,
                                    gfv);
        }
    }
}
