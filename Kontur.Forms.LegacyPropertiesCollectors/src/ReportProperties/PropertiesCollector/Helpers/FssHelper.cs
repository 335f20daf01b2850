/*
 * Helper for reports whose period value is "03", "06", "09" or "12", each covering the year from 1
 * January to the end of that month. NormalizeQuart brings the raw value to two digits before the
 * file name, description and date mapping use it, so "3" and "03" are treated alike. Period codes
 * come from the base class constants, and both PreparePeriod overloads are not supported.
 */
using System;
using System.Text;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    internal class FssHelper: Helper
    {
        public FssHelper(IClassificationSnapshot classificationSnapshot)
        {
            this.classificationSnapshot = classificationSnapshot;
        }

        /// <summary>
        /// Example: year 2015 and quart "3" give &lt;regNum&gt;_2015_03.xml; a null or empty quart
        /// leaves that part empty.
        /// </summary>
        public static string BuildCorrectFileName(string regNum, string year, string quart)
        {
            return regNum + "_" + year + "_" + NormalizeQuart(quart) + ".xml";
        }

        private static string NormalizeQuart(string quart)
        {
            if (string.IsNullOrEmpty(quart))
                return quart;
            //в ккее нет нулей в кварталах, которые меньше 10
            quart = quart.PadLeft(2, '0');
            return quart.Substring(quart.Length - 2);
        }

        public override string BuildPeriodDescription(string годПериодОтч, string периодОтч)
        {
            var periodDescription = new StringBuilder();
            // Period "12" and unknown values add no prefix, so the result is just "год 2015".
            switch (NormalizeQuart(периодОтч))
            {
                case "03":
                    periodDescription.AppendFormat("первый квартал, ");
                    break;
                case "06":
                    periodDescription.AppendFormat("полугодие, ");
                    break;
                case "09":
                    periodDescription.AppendFormat("9 месяцев, ");
                    break;
                case "12":
                    break;
            }

            if (годПериодОтч != null)
                periodDescription.AppendFormat("год {0}", годПериодОтч);
            return periodDescription.ToString();
        }

        public override void InitPeriods(
            string годПериодОтч, string периодОтч,
            out DateTime begin, out DateTime end, out int periodCode)
        {
            int year;
            DateTime rubbish = DateTime.MinValue;
            // A non-numeric year, or one above 9999 or below 0, gives MinValue dates and the
            // unknown code; a missing period does the same below.
            if (!int.TryParse(годПериодОтч, out year) || year > 9999 || year < 0)
            {
                end = begin = rubbish;
                periodCode = UnknownPeriodCode;
                return;
            }
            if (string.IsNullOrEmpty(периодОтч))
            {
                begin = DateTime.MinValue;
                end = DateTime.MinValue;
                periodCode = UnknownPeriodCode;
                return;
            }

            // Each known period starts on 1 January and ends the day before the 3, 6, 9 or
            // 12-month mark. For example, "06" in 2015 gives 1 January to 30 June with
            // Q2PeriodCode (6).
            switch (NormalizeQuart(периодОтч))
            {
                case "03":
                    begin = new DateTime(year, 1, 1);
                    var where3 = begin.AddMonths(3);
                    end = where3.AddDays(-1);
                    periodCode = Q1PeriodCode;
                    return;
                case "06":
                    begin = new DateTime(year, 1, 1);
                    var where6 = begin.AddMonths(6);
                    end = where6.AddDays(-1);
                    periodCode = Q2PeriodCode;
                    return;
                case "09":
                    begin = new DateTime(year, 1, 1);
                    var where9 = begin.AddMonths(9);
                    end = where9.AddDays(-1);
                    periodCode = Q3PeriodCode;
                    return;
                case "12":
                    begin = new DateTime(year, 1, 1);
                    var where12 = begin.AddYears(1);
                    end = where12.AddDays(-1);
                    periodCode = Q4PeriodCode;
                    return;
                default:
                    end = begin = rubbish;
                    periodCode = UnknownPeriodCode;
                    return;
            }
        }

        public override string PreparePeriod(DateTime value1, DateTime value2, bool includeYear = true)
        {
            // Period formatting is not supported for this helper, so callers must not use either
            // overload.
            throw new NotSupportedException();
        }

        public override string PreparePeriod(long ticks1, long ticks2, bool includeYear = true)
        {
            throw new NotSupportedException();
        }

        public override string GetFormatCode(int gfv)
        {
            // The format code is the F4FORM_version property of the form for this version.
            var form = classificationSnapshot.Classification.GetForm(gfv);
            return form.Properties["F4FORM_version"];
        }

        private readonly IClassificationSnapshot classificationSnapshot;
    }
}
