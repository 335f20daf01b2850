/*
 * Adds to FnsHelper an output file name builder, a Russian period description, quarter date ranges
 * with period codes, and a format code read from the form's "НомФорм" property. In both period
 * methods, the values "3", "6", "9" and "0" select quarters one to four, so the two switches must
 * stay aligned.
 */
using System;
using System.Linq;
using System.Text;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    internal class RarHelper : FnsHelper
    {
        private readonly IClassificationSnapshot classificationSnapshot;

        public RarHelper(IClassificationSnapshot classificationSnapshot) : base(classificationSnapshot)
        {
            this.classificationSnapshot = classificationSnapshot;
        }

        /// <summary>
        /// Example: formName "A7", inn "123", period "3", year "1234" and date "aa.bb.cccc" give
        /// "R7_123_034_aabbcccc_&lt;guid&gt;.xml". The new Guid makes names differ between calls.
        /// An empty or short formName or year puts '?' in its place, and date must be non-null
        /// because Split is called on it.
        /// </summary>
        public static string BuildCorrectFileName(string formName, string inn, string period, string year, string date)
        {
            return string.Format("R{0}_{1}_0{2}{3}_{4}_{5}.xml",
                                 (!string.IsNullOrEmpty(formName) && formName.Length >= 2) ? formName[1] : '?', //1 - признак реорганизации, т.е. 2 символ имени формы - для книги 1.15
                                 inn,
                                 period,
                                 (!string.IsNullOrEmpty(year) && year.Length >= 4) ? year[3] : '?',
                                 string.Join("", date.Split('.')),
                                 Guid.NewGuid());
        }

        /// <summary>
        /// An unknown or null period adds no quarter word and no ", ". For example, ("N", "6")
        /// gives "второй квартал, год N", while (null, "6") leaves a trailing ", ".
        /// </summary>
        public override string BuildPeriodDescription(string годПериодОтч, string периодОтч)
        {
            var stb = new StringBuilder();
            if (периодОтч != null)
            {
                switch (периодОтч)
                {
                    case "3":
                        stb.Append("первый");
                        break;
                    case "6":
                        stb.Append("второй");
                        break;
                    case "9":
                        stb.Append("третий");
                        break;
                    case "0":
                        stb.Append("четвертый");
                        break;
                }
                if (stb.Length > 0) stb.Append(@" квартал, ");
            }
            if (годПериодОтч != null)
                stb.AppendFormat("год {0}", годПериодОтч);
            return stb.ToString();
        }

        /// <summary>
        /// An unparsable, negative or above-9999 year leaves both dates at DateTime.MinValue with
        /// UnknownPeriodCode. A valid year with an empty or unknown period gives begin = end = 1
        /// January and UnknownPeriodCode. Otherwise begin moves 0, 3, 6 or 9 months and end is
        /// three months later less a day, e.g. "9" spans 1 July to 30 September.
        /// </summary>
        public override void InitPeriods(string годПериодОтч, string периодОтч, out DateTime begin, out DateTime end, out int periodCode)
        {
            int year;
            begin = end = DateTime.MinValue;
            periodCode = UnknownPeriodCode;

            if (!(int.TryParse(годПериодОтч, out year) && year <= 9999) || year < 0) return;
            begin = end = new DateTime(year, 1, 1);
            if (string.IsNullOrEmpty(периодОтч)) return;

            switch (периодОтч)
            {
                case "3": // первый квартал
                    end = begin.AddMonths(3).AddDays(-1);
                    periodCode = Q1PeriodCode;
                    break;
                case "6": // второй квартал
                    begin = begin.AddMonths(3);
                    end = begin.AddMonths(3).AddDays(-1);
                    periodCode = Q2PeriodCode;
                    break;
                case "9": // третий квартал
                    begin = begin.AddMonths(6);
                    end = begin.AddMonths(3).AddDays(-1);
                    periodCode = Q3PeriodCode;
                    break;
                case "0": // четвертый квартал
                    begin = begin.AddMonths(9);
                    end = begin.AddMonths(3).AddDays(-1);
                    periodCode = 0;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Looks up the form for gfv in the stored snapshot and returns its "НомФорм" property as
        /// the format code.
        /// </summary>
        public override string GetFormatCode(int gfv)
        {
            var form = classificationSnapshot.Classification.GetForm(gfv);
            return form.Properties["НомФорм"];
        }
    }
}
