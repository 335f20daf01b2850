/*
 * Units in which a period can be measured, from month up to year.
 */
namespace Kontur.FormsClassification.Core.Periods
{
    public enum PeriodUnit
    {
        Month,
        Quarter,
        HalfYear,
        Year
    }
}
