/*
 * Holds a period as three optional integers read from a JSON object: Parse reads the PeriodCode,
 * NumberMonthQuart and Year fields, and the constructor stores them unchanged.
 */
namespace Kontur.Forms.PropertiesCollector.Payments
{
    using Newtonsoft.Json.Linq;

    public struct PeriodJson
    {
        public int? PeriodCode { get; }
        public int? NumberMonthQuart { get; }
        public int? Year { get; }

        public PeriodJson(int? periodCode, int? numberMonthQuart, int? year)
        {
            this.PeriodCode = periodCode;
            this.NumberMonthQuart = numberMonthQuart;
            this.Year = year;
        }

        public static PeriodJson Parse(JToken info)
        {
            int periodCode;
            // A missing field makes the ?. yield null, so TryParse fails and the part becomes null
            // instead of throwing; text such as "3.5" or "Q1" also gives null.
            int? periodCode1 = int.TryParse(info["PeriodCode"]?.Value<string>(),out periodCode)? (int?) periodCode: null;

            int numberMonthQuart;
            int? numberMonthQuart1 = int.TryParse(info["NumberMonthQuart"]?.Value<string>(), out numberMonthQuart) ? (int?)numberMonthQuart : null;

            int year;
            int? year1 = int.TryParse(info["Year"]?.Value<string>(), out year) ? (int?)year : null;

            return new PeriodJson(periodCode1, numberMonthQuart1, year1);


        }

    }
}
