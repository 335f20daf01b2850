/*
 * Enumerates reporting period kinds, with Undefined as the zero default and explicit values one
 * through eight.
 */
namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    using Kontur.FormsClassification;

    public enum ReportingPeriodType
    {
        Undefined = 0,
        Monthly = 1,
        Quarterly = 2,
        Semiannual = 3,
        NineMonths = 4,
        Annual = 5,
        GrowingMonthly = 6,
        GrowingQuarterly = 7,
        Other = 8,
    }
}
