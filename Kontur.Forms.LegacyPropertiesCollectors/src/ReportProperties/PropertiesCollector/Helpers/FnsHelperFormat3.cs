/*
 * Helper for report properties: it builds an expected file name, splits sender and payer
 * identifiers out of file and document ids, and turns the reporting-period fields into three
 * results. Those fields are a year, a period number and a period sign. The results are a readable
 * description, a begin/end date pair and a numeric reporting-period code. The instance holds a
 * form version and a classification snapshot, which BuildPeriodDescription and
 * F3ConvertToReportingPeriod use to read the form's cumulative flag. InitPeriods takes its own
 * snapshot and version for its yearly check. The parse methods leave their out values null when
 * the input does not match, and InitPeriods returns DateTime.MinValue for an unusable year.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class FnsHelperFormat3
    {
        public FnsHelperFormat3(int gfv, IClassificationSnapshot classificationSnapshot)
        {
            this.gfv = gfv;
            this.classificationSnapshot = classificationSnapshot;
        }

        /// <summary>
        /// Builds O{senderId}_{idpol}{idpol}_{yy}_{numberDoc}.txt with idpol written twice, and
        /// returns null if INN, number, year or idpol is null or empty; the KPP may be missing.
        /// Example: INN 1234567890, KPP 123456789, idpol AB, year 2015 and number 00000007 give
        /// O1234567890_123456789_ABAB_15_00000007.txt.
        /// </summary>
        public string CreateCorrectFileName(string senderInn, string senderKpp, string numberDoc, string year, string idpol)
        {
            if (!String.IsNullOrEmpty(senderInn) && !String.IsNullOrEmpty(numberDoc) && !String.IsNullOrEmpty(year) && !String.IsNullOrEmpty(idpol))
            {
                // Only a four-character year yields its last two characters; any other length
                // leaves this part empty, so the name gets two adjacent underscores.
                var yy = year.Length == 4 ? year.Substring(2, 2) : "";
                // A 10-character INN is joined to the KPP with an underscore; any other length,
                // such as a 12-digit INN, is used alone and the KPP is dropped.
                var senderId = senderInn.Length == 10 ? senderInn + "_" + senderKpp : senderInn;
                return string.Format("O{0}_{1}{1}_{2}_{3}.txt", senderId, idpol, yy, numberDoc);
            }
            return null;
        }

        public void ParseIdFile(string idFile, out string senderInn, out string senderKpp)
        {
            senderInn = null;
            senderKpp = null;
            if (idFile == null)
                return;
            // The whole id must be a 21-character sender id followed by 14 digits. The sender id
            // is either 10 digits, two asterisks and 9 hex characters, or 12 digits and nine
            // asterisks.
            var m = Regex.Match(idFile,
                                @"^(?<senderId>\d{10}\*{2}[0-9A-Fa-f]{9}|\d{12}\*{9})(?<date>\d{14})$");
            if (m.Success)
            {
                var senderId = m.Groups["senderId"].Value;
                // Both alternatives are 21 characters long, so the first 12 hold the INN with any
                // padding and the last 9 hold the KPP or padding. Example: 1234567890**12345678A
                // gives INN 1234567890 and KPP 12345678A, while 123456789012********* gives INN
                // 123456789012 and a null KPP.
                senderInn = senderId.Substring(0, 12);
                senderKpp = senderId.Substring(12, 9);
                if (senderInn.EndsWith("**"))
                    senderInn = senderInn.Substring(0, 10);
                else
                    senderKpp = null;
            }
        }

        public void ParseIdDoc(string идДок, out string numberDoc, out string payerInn, out string payerKpp)
        {
            payerInn = null;
            payerKpp = null;
            numberDoc = null;
            if (идДок != null)
            {
                // The layout matches the file id, except that the KPP must be decimal. It is
                // followed by 4 digits that are matched but not kept, then an 8-digit document
                // number, for 33 characters in all. Outputs stay null on a null or unmatched id.
                var m = Regex.Match(идДок, @"^(?<payerId>\d{10}\*{2}\d{9}|\d{12}\*{9})(\d{4})(?<numberDoc>\d{8})$");
                if (m.Success)
                {
                    var payerId = m.Groups["payerId"].Value;
                    numberDoc = m.Groups["numberDoc"].Value;
                    payerInn = payerId.Substring(0, 12);
                    payerKpp = payerId.Substring(12, 9);
                    if (payerInn.EndsWith("**"))
                        payerInn = payerInn.Substring(0, 10);
                    else
                        payerKpp = null;
                }
            }
        }

        public string BuildPeriodDescription(string годПериодОтч, string номерПериодОтч, string призПериодОтч)
        {
            var periodDescription = new StringBuilder();
            // The cumulative flag is looked up on every call, even when the period fields are
            // null, so the snapshot must know gfv.
            var cumulative = classificationSnapshot.FormatProperties.GetTitleDescription(gfv).IsCumulative;
            int nn;
            // An unparsable number leaves nn at 0, which then fails the month lookup in case "1".
            int.TryParse(номерПериодОтч, out nn);
            // No period text is added unless both number and sign are present; an unlisted sign
            // adds nothing either.
            if (номерПериодОтч != null && призПериодОтч != null)
                switch (призПериодОтч)
                {
                    case "3":
                        // Quarters match the exact strings "01" to "04", so "1" without a leading
                        // zero adds nothing here. The month case, by contrast, works on the parsed
                        // number.
                        switch (номерПериодОтч)
                        {
                            case "01":
                                periodDescription.AppendFormat("I кв. ");
                                break;
                            case "02":
                                periodDescription.AppendFormat("II кв. ");
                                break;
                            case "03":
                                periodDescription.AppendFormat("III кв. ");
                                break;
                            case "04":
                                periodDescription.AppendFormat("IV кв. ");
                                break;
                        }
                        break;
                    case "1":
                        if (Dictionaries.MonthsNames.ContainsKey(nn))
                        {
                            // Cumulative months are written as a count with the Russian plural: 1
                            // gives "1 месяц", 2 to 4 take "месяца" and 5 to 12 take "месяцев", so
                            // number "03" gives "3 месяца ". The break leaves the switch so the
                            // month name is not added as well.
                            if (cumulative)
                            {
                                string m = "месяц";
                                if (nn > 1 && nn < 5)
                                    m += "а";
                                else if (nn > 4 && nn < 13)
                                    m += "ев";
                                periodDescription.AppendFormat("{0} {1} ", nn, m);
                                break;
                            }
                            periodDescription.AppendFormat(Dictionaries.MonthsNames[nn] + " ");
                        }
                        break;
                    case "2":
                        periodDescription.AppendFormat("иное, ");
                        break;
                    case "6":
                        periodDescription.AppendFormat("полугодие ");
                        break;
                    case "9":
                        periodDescription.AppendFormat("9 месяцев ");
                        break;
                }
            // The year is appended last. Sign "0" turns "2015" into "2015 год", while other signs
            // leave it bare; for example, sign "6" gives "полугодие 2015".
            if (годПериодОтч != null)
                periodDescription.AppendFormat(призПериодОтч == "0" ? годПериодОтч + " год" : годПериодОтч);
            return periodDescription.ToString();
        }

        public void InitPeriods(
            IClassificationSnapshot nextClassificationSnapshot,
            int nextGfv,
            string годПериодОтч, string номерПериодОтч, string призПериодОтч,
            out DateTime begin, out DateTime end)
        {
            int year;
            DateTime rubbish = DateTime.MinValue;
            end = begin = rubbish;
            // A non-numeric year, or one outside 1..9999, returns both dates as DateTime.MinValue.
            if (!int.TryParse(годПериодОтч, out year) || year > 9999 || year <= 0)
                return;
            DateTime yyyear = new DateTime(year, 1, 1);
            // From here a valid year makes both dates 1 January, and any case that sets no range
            // keeps that single day.
            begin = end = yyyear;
            // A missing number is treated as "1", so the else branch below runs only when the sign
            // is null or empty, or the number is an empty string.
            if (номерПериодОтч == null)
                номерПериодОтч = "1";
            //из классификатора следует, что эти поля необходимы. Но в одном файле этого нет
            if (!String.IsNullOrEmpty(номерПериодОтч) && !String.IsNullOrEmpty(призПериодОтч))
            {
                int priz, nn;
                if (!int.TryParse(призПериодОтч, out priz) ||
                    !int.TryParse(номерПериодОтч, out nn))
                {
                    // A non-numeric sign or number resets both dates to DateTime.MinValue.
                    end = begin = rubbish;
                }
                else
                {
                    switch (priz)
                    {
                        case 3: // квартал
                            switch (nn)
                            {
                                case 1:
                                case 2:
                                case 3:
                                case 4:
                                    // This is the first month of the quarter: nn 2 gives month 4,
                                    // so the range is 1 April to 30 June. A number outside 1..4
                                    // keeps the 1 January single day.
                                    int mmm = 3 * nn - 2;
                                    begin = new DateTime(year, mmm, 1);

                                    var where = begin.AddMonths(3);
                                    end = where.AddDays(-1);
                                    break;
                            }
                            break;
                        case 0: // период год
                            begin = new DateTime(year, 1, 1);

                            var where_0 = begin.AddMonths(12);
                            end = where_0.AddDays(-1);
                            break;
                        case 1: //месяц
                            // The DateTime constructor throws ArgumentOutOfRangeException when nn
                            // is outside 1..12. Otherwise end is the last day of that month; for
                            // example, February 2016 ends on the 29th.
                            begin = new DateTime(year, nn, 1);

                            var whr = begin.AddMonths(1);
                            end = whr.AddDays(-1);
                            break;
                        case 6: // полугодие
                            // Half-year and nine-month ranges both start on 1 January and end on
                            // 30 June and 30 September.
                            begin = new DateTime(year, 1, 1);

                            var dt = new DateTime(year, 1, 1);
                            var where6 = dt.AddMonths(6);
                            end = where6.AddDays(-1);
                            break;
                        case 9: // 9 месяцев
                            begin = new DateTime(year, 1, 1);

                            var datetime = new DateTime(year, 1, 1);
                            var where9 = datetime.AddMonths(9);
                            end = where9.AddDays(-1);
                            break;
                        // Signs 2, 4, 5 and any unlisted number leave the 1 January single day.
                        case 2: // иное
                            break;
                        //4 никогда не используется в заполнении обязательных отчетов
                        case 4: // в ДКНД есть такое значение — полный финансовый год.
                            break;
                        case 5:
                            break;
                    }
                }
            }
            //для годовых отчетов закон не так категоричен в требованиях к заполнению приз. и ном.
            else
            {
                // This check uses the passed snapshot and version, not the instance fields. A
                // yearly form gets the full year, and other forms keep 1 January for both dates.
                if (nextClassificationSnapshot.TitleResolver.GetFormTitleDescription(nextGfv).IsYearly)
                {
                    begin = new DateTime(year, 1, 1);
                    var where = begin.AddMonths(12);
                    end = where.AddDays(-1);
                }
            }
        }

        public int F3ConvertToReportingPeriod(string призПериодОтч, string periodNumber)
        {
            int nn;
            // A number that does not parse counts as 1 before mapping.
            if (!int.TryParse(periodNumber, out nn))
                nn = 1; //с 2013, если признак периодичности иное, то periodNumber = не указано
            return F3ConvertToReportingPeriod(призПериодОтч, nn);
        }

        /// <summary>
        /// Codes: monthly 1..12, or number + 34 for cumulative forms (so March gives 37); quarters
        /// 21..24; half-year 31; nine months 33; year 34. An unparsable sign, an out-of-range
        /// number or any other sign yields 99.
        /// </summary>
        public int F3ConvertToReportingPeriod(string призПериодОтч, int periodNumber)
        {
            var cumulative = classificationSnapshot.FormatProperties.GetTitleDescription(gfv).IsCumulative;
            int priz;
            if (!int.TryParse(призПериодОтч, out priz))
                return 99;
            switch (priz)
            {
                case 1:
                    if (cumulative)
                    {
                        if (periodNumber <= 0 || periodNumber >= 13)
                            return 99;
                        return periodNumber + 34;//по нарастающей месяца идут с 35 по 47 id'шники
                    }
                    if (periodNumber <= 0 || periodNumber >= 13)
                        return 99;
                    return periodNumber;
                case 3:
                    if (periodNumber <= 0 || periodNumber >= 5)
                        return 99;
                    return 20 + periodNumber;
                case 6:
                    return 31;
                case 9:
                    return 33;
                case 0:
                    return 34;
                case 2: // иной
                    return 99;
                case 4: // никогда не используется в заполнении обязательных отчетов
                    return 99;
                case 5: // переход на новый код ОКТМО
                    return 99;
                default:
                    return 99;
            }
        }

        public string PreparePeriod(long ticks1, long ticks2, bool includeYear = true)
        {
            // Passes the ticks and flag straight to PeriodHelper.
            return PeriodHelper.PreparePeriod(ticks1, ticks2, includeYear);
        }

        /// <summary>
        /// The form version and snapshot are read only to get the cumulative flag in
        /// BuildPeriodDescription and F3ConvertToReportingPeriod.
        /// </summary>
        private readonly int gfv;
        private readonly IClassificationSnapshot classificationSnapshot;
    }
}
