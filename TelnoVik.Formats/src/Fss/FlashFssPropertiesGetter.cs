/*
 * Turns a name/value collection of report properties into an FssDocument in one static call. It
 * parses the period bounds and code, builds the additional-property list, and fills the remaining
 * fields straight from the collection.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TelnoVik.Formats.Fss
{
    /// <summary>
    /// Builds a social insurance fund document from properties already collected.
    /// </summary>
    public class FlashFssPropertiesGetter
    {
        public static FssDocument GetDocument(int gfv, string formName, string shortFormName, NameValueCollection properties)
        {
            long begin, end;
            // Both bounds are read as DateTime ticks. A period is built only when both parse and
            // the beginning is above zero; otherwise it is null.
            var period = long.TryParse(properties["AccountingPeriodBegin"], out begin) && long.TryParse(properties["AccountingPeriodEnd"], out end) && begin > 0
                ? new DatePeriod(new System.DateTime(begin), new System.DateTime(end))
                : null;
            int periodCode;
            // A missing or non-numeric PeriodCode leaves periodCode at 0.
            int.TryParse(properties["PeriodCode"], out periodCode);
            // Gfv always comes first. ReportingYear is added only when AccountingYear is present.
            // CorrectionNumber is always added and falls back to "0".
            var additionalProperties = new List<PropEntry> { new PropEntry("Gfv", gfv.ToString()) };
            if (properties["AccountingYear"] != null)
                additionalProperties.Add(new PropEntry("ReportingYear", properties["AccountingYear"]));
            additionalProperties.Add(new PropEntry("CorrectionNumber", properties["CorrectionNumber"] ?? "0"));

            // A FormName property overrides the formName argument, and VidDoc falls back to "0".
            // All other fields are passed on as found, so they may be null.
            return new FssDocument(properties["FormName"] ?? formName,
                                   shortFormName,
                                   periodCode,
                                   period,
                                   properties["AccountingPeriod"],
                                   properties["VidDoc"] ?? "0",
                                   properties["NAME"],
                                   properties["INN"],
                                   properties["KPP"],
                                   properties["OGRN"],
                                   properties["REG_NUM"],
                                   properties["DOP_NUM"],
                                   properties["KPS_NUM"],
                                   properties["Upoln"],
                                   properties["CorrectFileName"],
                                   additionalProperties,
                                   gfv);
        }
    }
}
