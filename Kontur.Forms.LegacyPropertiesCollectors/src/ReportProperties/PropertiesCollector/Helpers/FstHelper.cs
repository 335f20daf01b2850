/*
 * Helper for reports whose period is a month number, or "0" or empty for the whole year.
 * ParseIdFile checks the id against an underscore-separated pattern to derive the file name. The
 * description joins month and year, and InitPeriods turns the same fields into a date range and a
 * base-class code. Period formatting is not supported.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{

    internal class FstHelper : Helper
    {
        public FstHelper(IClassificationSnapshot classificationSnapshot)
        {
            this.classificationSnapshot = classificationSnapshot;
        }

        public static void ParseIdFile(string idFile, out string idPol, out string correctFileName)
        {
            correctFileName = null;
            // idPol is set to "77FST" even for a null or unmatched id, while correctFileName is
            // set only on a match.
            idPol = "77FST";
            if (idFile == null)
                return;
            // The pattern is not anchored, so it can match inside a longer id. It looks for two
            // underscore-free segments, a 19- or 12-digit sender id, 8 digits and 1 to 36 more
            // characters. A match just appends .xml to the whole id.
            var m = Regex.Match(idFile, @"[^_]+_[^_]+_(?<senderId>\d{19}|\d{12})_(\d{8})_(.{1,36})");
            if (m.Success)
                correctFileName = idFile + ".xml";
        }

        public override string BuildPeriodDescription(string годПериодОтч, string периодОтч)
        {
            var periodDescription = new StringBuilder();
            // Example: period "5" and year "2015" give "месяц 5, год 2015", while a null or "0"
            // period gives just "год 2015".
            if (периодОтч != null && периодОтч != "0")
                periodDescription.AppendFormat("месяц {0}, ", периодОтч);
            if (годПериодОтч != null)
                periodDescription.AppendFormat("год {0}", годПериодОтч);
            return periodDescription.ToString();
        }

        public override void InitPeriods(string годПериодОтч, string периодОтч,
            out DateTime begin, out DateTime end, out int periodCode)
        {
            int year;
            DateTime rubbish = DateTime.MinValue;
            end = begin = rubbish;
            periodCode = UnknownPeriodCode;
            // A bad year returns MinValue dates with the unknown code set above.
            if (!int.TryParse(годПериодОтч, out year) || year > 9999 || year < 0)
                return;
            DateTime yyyear = new DateTime(year, 1, 1);
            begin = end = yyyear;
            //из классификатора следует, что эти поля необходимы. Но в одном файле этого нет
            if (!String.IsNullOrEmpty(периодОтч))
            {
                if (периодОтч != "0")
                {
                    int месяц;
                    // A non-numeric month, or one outside 1..12, resets the dates to MinValue.
                    if (!int.TryParse(периодОтч, out месяц) ||
                        месяц > 12 ||
                        месяц < 1)
                    {
                        end = begin = rubbish;
                    }
                    else
                    {
                        // A valid month spans its first to last day but keeps UnknownPeriodCode.
                        begin = new DateTime(year, месяц, 1);

                        var where = begin.AddMonths(1);
                        end = where.AddDays(-1);
                    }
                }
                else
                {
                    // Period "0" and a missing period both give 1 January to 31 December with
                    // YearPeriodCode.
                    var where_0 = begin.AddYears(1);
                    end = where_0.AddDays(-1);
                    periodCode = YearPeriodCode;
                }
            }
            else //годовые
            {
                var where = begin.AddYears(1);
                end = where.AddDays(-1);
                periodCode = YearPeriodCode;
            }
        }

        public override string PreparePeriod(DateTime value1, DateTime value2, bool includeYear = true)
        {
            throw new NotSupportedException();
        }

        public override string PreparePeriod(long ticks1, long ticks2, bool includeYear = true)
        {
            throw new NotSupportedException();
        }

        public override string GetFormatCode(int gfv)
        {
            var form = classificationSnapshot.Classification.GetForm(gfv);
            // The format code is the form's КФО property.
            return form.Properties["КФО"];
        }

        private readonly IClassificationSnapshot classificationSnapshot;
    }
}
