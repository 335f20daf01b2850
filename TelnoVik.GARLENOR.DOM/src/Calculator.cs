/*
 * Runs named checks and calculations against a form's data tree. Calculate stores a context
 * object, a token buffer and settings in fields. It then calls a public, parameterless instance
 * method of the runtime type by name, so the methods it can call are declared on subclasses. The
 * protected helpers read those fields or work on strings: INN, date and period checks in
 * dd.MM.yyyy form, an OKP/OKEI lookup in a database, and splitting and joining of sender info. The
 * tree helpers cast the context object to DataTreeNode, so they work only when Calculate was given
 * such a node.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;

namespace TelnoVik.GARLENOR.DOM
{
    public class Calculator
    {
        protected object contextObject;
        protected TokenBuffer tokenBuffer;
        protected Settings settings;
        /// <summary>
        /// Checks only the shape of a date, so a string such as 31.02.2021 passes here and is then
        /// rejected by parsing.
        /// </summary>
        private static readonly Regex dateRegex = new Regex(@"^\d{2}\.\d{2}\.\d{4}$");
        private static readonly DateTimeFormatInfo dateFormatInfo;

        static Calculator()
        {
            // Passed as the format provider to Convert.ToDateTime so that day-first strings with
            // dot separators parse the same way whatever the current culture is.
            dateFormatInfo = new DateTimeFormatInfo
                {
                    DateSeparator = ".",
                    ShortDatePattern = "dd.MM.yyyy"
                };
        }

        protected DataTreeNode ContextTreeNode
        {
            // Throws InvalidCastException when the context object passed to Calculate is not a
            // DataTreeNode.
            get { return (DataTreeNode)contextObject; }
        }

        public object Calculate(object contextObject, TokenBuffer tokenBuffer, Settings settings, string methodName)
        {
            try
            {
                // The fields are set before the call because the invoked method reads them. They
                // keep their values afterwards until the next Calculate call overwrites them.
                this.contextObject = contextObject;
                this.tokenBuffer = tokenBuffer;
                this.settings = settings;
                // No arguments are passed, so the target must take no parameters. Protected
                // helpers cannot be targets because only public members are searched.
                return GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, this, null);
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown by the invoked method in
                // TargetInvocationException, so the inner exception is rethrown to give callers
                // the original error.
                if (e.InnerException != null)
                    throw e.InnerException;
                throw;
            }
        }

        protected static bool IsInnWCheckFromAllForms(string inn)
        {
            try
            {
                // The length must be 10 or 12 before the checksum is tested. A FormatException
                // from the checker becomes false.
                return (inn.Length == 10 || inn.Length == 12) && ControlDigitChecker.CheckInn(inn);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        protected string CountPeriods(string priznPeriod, string yearPeriod, string numPeiod, string periodBound)
        {
            // Both numbers are parsed before the switch, so non-numeric input throws even when the
            // period type is unknown.
            int year = int.Parse(yearPeriod);
            int num = int.Parse(numPeiod);
            // Type "3" is a year, "2" a quarter and "1" a month. Bound "0" gives the first day,
            // and any other bound gives the last day. For example, "2", year 2021, num 3 gives
            // "01.07.2021" as the start because (3-1)*3+1 = 7, and "30.09.2021" as the end because
            // month 9 has 30 days.
            switch (priznPeriod)
            {
                case "3":
                    if (periodBound == "0")
                        return new DateTime(year, 1, 1).ToString("dd.MM.yyyy");
                    break;
                case "2":
                    if (periodBound == "0")
                        return new DateTime(year, (num - 1) * 3 + 1, 1).ToString("dd.MM.yyyy");
                    // A quarter number outside 1..4 gives a month outside 1..12, and the DateTime
                    // constructor throws.
                    return new DateTime(year, num * 3, DateTime.DaysInMonth(year, num * 3)).ToString("dd.MM.yyyy");
                case "1":
                    if (periodBound == "0")
                        return new DateTime(year, num, 1).ToString("dd.MM.yyyy");
                    return new DateTime(year, num, DateTime.DaysInMonth(year, num)).ToString("dd.MM.yyyy");
                default:
                    return "";
            }
            // Reached only for a year period with a non-"0" bound.
            return new DateTime(year, 12, 31).ToString("dd.MM.yyyy");
        }

        protected static bool IsCorrectPeriods(string periodBegin, string periodEnd)
        {
            if(!dateRegex.IsMatch(periodBegin) || !dateRegex.IsMatch(periodEnd))
                return false;
            try
            {
                var beginDate = Convert.ToDateTime(periodBegin, dateFormatInfo);
                var endDate = Convert.ToDateTime(periodEnd, dateFormatInfo);

                // Both dates must fall in the same calendar year.
                if (beginDate.Year != endDate.Year)
                    return false;
            }
            catch (FormatException)
            {
                return false;
            }
            // Compares only the "dd.MM" prefixes.
            string period1 = periodBegin.Substring(0, 5);
            string period2 = periodEnd.Substring(0, 5);
            // The accepted pairs are 01.01 to 31.03, 30.06, 30.09 or 31.12, plus the single
            // quarters 01.04–30.06 and 01.07–30.09. For example, 01.04.2021–30.09.2021 returns
            // false.
            switch (period2)
            {
                case "30.06":
                    if (period1 == "01.04")
                        return true;
                    break;
                case "30.09":
                    if (period1 == "01.07")
                        return true;
                    break;
                case "31.03":
                case "31.12":
                    break;
                default:
                    return false;
            }
            return period1 == "01.01";
        }

        protected static bool IsDateType(string date)
        {
            if(!dateRegex.IsMatch(date))
                return false;
            try
            {
                Convert.ToDateTime(date, dateFormatInfo);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        protected static bool CheckCorrectionNumber(string number)
        {
            int n;
            // True only for an integer equal to 1, so "01" also passes.
            if(!int.TryParse(number, out n))
                return false;
            return n == 1;
        }

        protected static bool CheckСorrespondenceOKPAndOkei(string okp, string okei, string rowNumber)
        {
            // Malformed codes are rejected before any database connection is opened.
            if (!Regex.IsMatch(okp, "^\\d{10}$") || !Regex.IsMatch(okei, "^\\d{4}$"))
                return false;
            using (var conn = new System.Data.SqlClient.SqlConnection(DomCustomConfiguration.GetValue("Database.System.ConnectionString")))
            {
                conn.Open();
                System.Data.SqlClient.SqlCommand cmd = conn.CreateCommand();
                // The row number becomes part of the table name. Any ']' is doubled so the value
                // stays inside the bracketed identifier, and null becomes an empty suffix.
                cmd.CommandText = string.Format("select count(*) as Expr1 from [Челябинск_ОКП_ОКЕИ_{0}] where [ОКП] = @okp and [ОКЕИ] = @okei", (rowNumber ?? "").Replace("]", "]]"));
                cmd.Parameters.AddWithValue("@okp", okp);
                cmd.Parameters.AddWithValue("@okei", okei);
                // A nonzero count means at least one matching OKP/OKEI row exists.
                int result = (int)cmd.ExecuteScalar();
                return result != 0;
            }
        }

        protected static string[] SplitSenderInfo(string nodeValue, int nodesCount)
        {
            // The first nodesCount-1 parts fill their own slots, and every remaining part is
            // joined with commas into the last slot. For example, "a,b,c,d" with 3 gives
            // ["a","b","c,d"], and "a,b" with 3 gives ["a","b",""]. Fewer than nodesCount-1 parts
            // throws IndexOutOfRangeException.
            string[] splittedValues = nodeValue.Split(',');
            var result = new string[nodesCount];
            for (int i = 0; i < nodesCount - 1; ++i)
                result[i] = splittedValues[i];
            result[nodesCount - 1] = "";
            for (int i = nodesCount - 1; i < splittedValues.Length - 1; ++i)
                result[nodesCount - 1] += splittedValues[i] + ",";
            if (splittedValues.Length >= nodesCount)
                result[nodesCount - 1] += splittedValues[splittedValues.Length - 1];
            return result;
        }

        protected string UnSplitSenderInfo(string pattern)
        {
            var result = new StringBuilder("");
            // Emits a numbered placeholder for each '1' in the pattern. For example, "101" gives
            // "{0},{2}". The comma is left out only at position 0.
            for (int i = 0; i < pattern.Length; i++)
                if (pattern[i] == '1')
                    result.AppendFormat("{1}{{{0}}}", i, i == 0 ? "" : ",");
            return result.ToString();
        }

        protected static int GetLastMonthDayForStatistic(int monthNumber, int year)
        {
            switch (monthNumber)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                case 2:
                    // Gregorian leap rule: 2000 gives 29, and 1900 gives 28.
                    return year % 4 == 0 && (year % 100 != 0 || year % 400 == 0) ? 29 : 28;
                case 4:
                case 6:
                case 9:
                case 11:
                    return 30;
                default:
                    // A month outside 1..12 gives 0, which callers treat as invalid.
                    return 0;
            }
        }

        protected static string GetEndDateForQuarterForStatistic(string startDate)
        {

            // Maps a quarter's first "dd.MM" to its last. Anything else gives an empty string.
            switch (startDate)
            {
                case "01.01":
                    return "31.03";
                case "01.04":
                    return "30.06";
                case "01.07":
                    return "30.09";
                case "01.10":
                    return "31.12";
                default:
                    return "";
            }
        }

        protected static bool CheckMonthPeriodForStatistic(string startDate, string endDate)
        {
            if(!dateRegex.IsMatch(startDate) || !dateRegex.IsMatch((endDate)))
                return false;
            string[] startDateArray = startDate.Split('.');
            string[] endDateArray = endDate.Split('.');

            if (startDateArray.Length != 3 || endDateArray.Length != 3)
                return false;
            // Start and end must share month and year. The start day is never compared.
            for (int i = 1; i < 3; ++i)
                if (startDateArray[i] != endDateArray[i])
                    return false;
            int num = int.Parse(startDateArray[1]);
            int year = int.Parse(startDateArray[2]);
            if (GetLastMonthDayForStatistic(num, year) == 0)
                return false;

            // The end day must be the month's last day. For example, "01.02.2024" and "29.02.2024"
            // pass.
            return GetLastMonthDayForStatistic(num, year) == int.Parse(endDateArray[0]);
        }

        protected bool CheckMonthOrQuarterPeriodForStatistic(string startDate, string endDate)
        {
            return CheckMonthPeriodForStatistic(startDate, endDate) || CheckQuarterPeriodForStatistic(startDate, endDate);
        }

        protected static bool CheckQuarterPeriodForStatistic(string startDate, string endDate)
        {
            if (!dateRegex.IsMatch(startDate) || !dateRegex.IsMatch((endDate)))
                return false;
            string[] startDateArray = startDate.Split('.');
            string[] endDateArray = endDate.Split('.');

            if (startDateArray.Length != 3 || endDateArray.Length != 3)
                return false;
            if (startDateArray[2] != endDateArray[2])
                return false;
            // The start must be a quarter's first day, and the end must be that quarter's last
            // day. For example, 01.10.2023–31.12.2023 passes.
            if (GetEndDateForQuarterForStatistic(startDate.Substring(0, 5)) == "")
                return false;
            return GetEndDateForQuarterForStatistic(startDate.Substring(0, 5)) == endDate.Substring(0, 5);
        }

        [XPath]
        protected virtual string GetValue(string xPath)
        {
            // Unlike GetValueIfExists, a missing node is not handled here.
            return ContextTreeNode.GetSingleNode(xPath).Value;
        }

        [XPath]
        protected virtual string GetValueIfExists(string xPath)
        {
            DataTreeNode t = ContextTreeNode.GetSingleNode(xPath);
            return t != null ? t.Value : string.Empty;
        }

        [XPath]
        protected virtual decimal GetTypedValue(string xPath)
        {
            // Unboxing requires TypedValue to hold a decimal exactly. Any other boxed type throws
            // InvalidCastException.
            return (decimal)ContextTreeNode.GetSingleNode(xPath).TypedValue;
        }

        [XPath]
        protected virtual decimal GetCount(string xPath)
        {
            // Returned as decimal so it combines with the other decimal helpers.
            return ContextTreeNode.GetNodeList(xPath).Count;
        }

        [XPath]
        protected virtual decimal Sum(string valuesXPath)
        {
            // An empty node list sums to 0. Each TypedValue must be a boxed decimal.
            return ContextTreeNode.GetNodeList(valuesXPath).Sum(treeNode => (decimal)treeNode.TypedValue);
        }

        [XPath]
        protected virtual bool Exists(string xPath)
        {
            return ContextTreeNode.GetSingleNode(xPath) != null;
        }

        protected virtual string GetTokenValue(string tokenName)
        {
            // Reads from the token buffer stored by the latest Calculate call.
            return tokenBuffer.GetTokenValue(tokenName);
        }

        protected string FillZero(string number, int length)
        {

            var builder = new StringBuilder();
            // Pads on the left. For example, "42" with length 5 gives "00042". A longer number is
            // returned unchanged.
            int len = length - number.Length;
            if (len < 0)
                len = 0;
            builder.Append('0', len);
            builder.Append(number);
            return builder.ToString();
        }
    }
}
