/*
 * Immutable value that holds a gfv number, a year and a period code, all fixed when it is
 * constructed and exposed read-only.
 */
namespace Kontur.FormsClassification.Core.Periods
{
    public class ClassificationGfvYearCode
    {
        public ClassificationGfvYearCode(int gfv, int year, string periodCode)
        {
            Gfv = gfv;
            Year = year;
            PeriodCode = periodCode;
        }
        
        public int Gfv { get; }

        public int Year { get; }

        public string PeriodCode { get; }
    }
}
