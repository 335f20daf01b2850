/*
 * Builds a StatDocument from a name-value collection of properties gathered earlier, not from
 * report XML. Gfv and the reporting year become additional properties, the period bounds and
 * period code are parsed from text, and the remaining values are passed through unchanged, so
 * absent keys arrive as null.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TelnoVik.Formats.Stat
{
    /// <summary>
    /// Builds a statistics document from properties already collected, without reading the file
    /// again. The period bounds come as tick counts.
    /// </summary>
    public class FlashStatPropertiesGetter
    {
        public static StatDocument GetDocument(int gfv, string formName, string shortFormName, NameValueCollection properties)
        {
            // Gfv is recorded only when positive, matching the rule StatPropertiesGetter uses for
            // its own list.
            var additionalProperties = gfv <= 0
                ? new List<PropEntry>()
                : new List<PropEntry> { new PropEntry("Gfv", gfv.ToString()) };
            var year = properties["YearDecimal"];
            if (year != null)
                additionalProperties.Add(new PropEntry("ReportingYear", year));
            long begin, end;
            // The period is built only when both bounds parse as numbers and begin is positive;
            // the numbers are used directly as DateTime ticks. A missing end or a begin of 0
            // leaves the period null.
            var period = long.TryParse(properties["AccountingPeriodBegin"], out begin) && long.TryParse(properties["AccountingPeriodEnd"], out end) && begin > 0
                ? new DatePeriod(new System.DateTime(begin), new System.DateTime(end))
                : null;
            int periodCode;
            // A missing or non-numeric code leaves periodCode at 0, while the raw string is still
            // passed on next to it.
            int.TryParse(properties["AccountingPeriodCode"], out periodCode);

            // A FormName in the collection overrides the formName argument.
            return new StatDocument(properties["FormName"] ?? formName,
                                    shortFormName,
                                    periodCode,
                                    properties["AccountingPeriodCode"],
                                    period,
                                    properties["AccountingPeriod"],
                                    properties["OKPO"],
                                    properties["OKUD"],
                                    properties["IDF"],
                                    properties["IDP"],
                                    StatDocumentType.Report,
                                    properties["CorrectFileName"],
                                    additionalProperties,
                                    gfv);
        }
    }
}
