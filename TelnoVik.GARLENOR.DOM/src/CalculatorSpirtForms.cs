/*
 * Validates the fields of these reports and builds text for their certificate header, on top of
 * CalculatorAllforms, reading values around ContextTreeNode through GetValue, GetValueIfExists,
 * FindValue and Exists. Several helpers parse a 33-character document identifier whose positions
 * (year at 21–24, period number at 26–27, report number at 29–30) must agree between the regexes
 * and the Substring calls in CheckUniqueNumberInQuarter. The reference-table checks query the
 * system database and pass the value when its connection string or an argument is empty. The
 * report-number helpers read NUMREC text from the Files table of the Regusers database, split it
 * with ParseNumrec, and compare periods by quarter through quarterForMonth.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
    public class CalculatorSpirtForms : CalculatorAllforms
    {
        /// <summary>
        /// True when SpirtFormReport.EmptySection reports the parent of the current node, or when
        /// the current node holds a non-empty value.
        /// </summary>
        protected bool NotEmptyField()
        {
            return SpirtFormReport.EmptySection(ContextTreeNode.Parent) || !string.IsNullOrEmpty(ContextTreeNode.Value);
        }

        #region AllForms2014

        protected virtual string GetINN()
        {
            return FindValue("//ИНН_организации");
        }

        protected virtual string GetKPP()
        {
            return FindValue("//КПП_по_месту_нахождения_организации");
        }

        /// <summary>
        /// Uses the //АдрОП address only when ДокПредстКППОП() holds and that node is present.
        /// Otherwise it falls back to //АдрЮр.
        /// </summary>
        protected string АдрОрг()
        {
            if (ДокПредстКППОП() && Exists("//АдрОП"))
                return ContextTreeNode.GetSingleNode("//АдрОП").Value;
            return ContextTreeNode.GetSingleNode("//АдрЮр").Value;
        }

        /// <summary>
        /// Looks two levels up for a всего node whose П000000000003 matches the product code and
        /// takes its П000000000001 value, or "0" if there is none. It then appends the row code, so
        /// activity "5" and row "010" give "5.010".
        /// </summary>
        protected string П000010000001ActivityValue(string кодВидаПродукции, string кодСтрокиВторойТаблицы)
        {
            var xpath = "../../всего[П000000000003/@value='" + кодВидаПродукции + "']/П000000000001";
            var activity = ContextTreeNode.GetSingleNode(xpath).Return(n => n.Value, "0");
            return activity + "." + кодСтрокиВторойТаблицы;
        }

        /// <summary>
        /// Delegates to SpirtPeriodOtch, which accepts only sign "1" (months) and sign "2"
        /// (quarters).
        /// </summary>
        protected override bool IsPeriodCorrect(string prizPeriodOtch, string numPeriodOtch)
        {
            return new SpirtPeriodOtch(prizPeriodOtch, numPeriodOtch).Check();
        }

        private class SpirtPeriodOtch
        {
            private readonly string prizPeriodOtch;
            private readonly string numPeriodOtch;

            public SpirtPeriodOtch(string prizPeriodOtch, string numPeriodOtch)
            {
                this.prizPeriodOtch = prizPeriodOtch;
                this.numPeriodOtch = numPeriodOtch;
            }

            /// <summary>
            /// Any sign other than "1" or "2" fails, even when the period number itself is valid.
            /// </summary>
            public bool Check()
            {
                switch(prizPeriodOtch)
                {
                case "1":
                    return IsMonthPeriodNumber();
                case "2":
                    return IsQuarterPeriodNumber();
                }
                return false;
            }

            /// <summary>
            /// Only two-digit codes with a leading zero match, so "1" or "1 " fails where "01"
            /// passes.
            /// </summary>
            private bool IsMonthPeriodNumber()
            {
                switch(numPeriodOtch)
                {
                case "01":
                case "02":
                case "03":
                case "04":
                case "05":
                case "06":
                case "07":
                case "08":
                case "09":
                case "10":
                case "11":
                case "12":
                    return true;
                default:
                    return false;
                }
            }

            /// <summary>
            /// Quarter numbers are limited to "01" through "04".
            /// </summary>
            private bool IsQuarterPeriodNumber()
            {
                switch(numPeriodOtch)
                {
                case "01":
                case "02":
                case "03":
                case "04":
                    return true;
                default:
                    return false;
                }
            }
        }

        #endregion

        #region ДАННЫЕ ОБ ИНДИВИДУАЛЬНОМ ПРЕДПРИНИМАТЕЛЕ

        /// <summary>
        /// An empty number passes. Otherwise it must parse as an int from 1 to 999999, so "0" and
        /// "1000000" fail while "000123" passes as 123.
        /// </summary>
        protected bool CorrectLicenceNumber(string licenceNumber)
        {
            if(string.IsNullOrEmpty(licenceNumber))
                return true;

            int licenceNumberValue;
            return int.TryParse(licenceNumber, out licenceNumberValue) && licenceNumberValue > 0 && licenceNumberValue < 1000000;
        }

        /// <summary>
        /// An empty series passes; otherwise only the exact single-letter strings "А" or "Б" are
        /// accepted, and the comparison is case-sensitive.
        /// </summary>
        protected bool CorrectLicenceSeries(string licenceSeries)
        {
            if(string.IsNullOrEmpty(licenceSeries))
                return true;
            return licenceSeries == "А" || licenceSeries == "Б";
        }

        /// <summary>
        /// An empty date passes. A non-empty one must match dd.MM.yyyy exactly, so "1.3.2014" fails
        /// to parse.
        /// </summary>
        protected bool CorrectYearRange(string date)
        {
            if(string.IsNullOrEmpty(date))
                return true;
            DateTime dt;
            if(!DateTime.TryParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                return false;

            // The ordinal compare works because both operands are four-digit years. With
            // //Отчетный_год "2005" any year passes, while with "2014" the date "15.03.2021" fails
            // the 2006–2020 range.
            return string.Compare(ContextTreeNode.GetSingleNode("//Отчетный_год").Value, "2007", StringComparison.Ordinal) < 0
                       || dt.Year >= 2006 && dt.Year <= 2020;
        }

        /// <summary>
        /// Any value that is not exactly four characters, null included, passes. A four-character
        /// value must end in "00", so "1200" passes and "1201" fails.
        /// </summary>
        protected static bool CheckIdPol(string idPol)
        {
            if (idPol == null || idPol.Length != 4)
                return true;

            return idPol.Substring(2) == "00";
        }

        /// <summary>
        /// Checks that the sign and number pair exists in the period reference table and passes
        /// when COUNT(*) is non-zero. Empty arguments return true before the connection is opened.
        /// </summary>
        protected static bool CheckAccountingPeriod(string periodSign, string periodNumber)
        {
            var connectionString = DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString");
            if (connectionString == string.Empty) return true;  // если мы не можем проверить, пропускаем без проверки
            using (var connection = new SqlConnection(connectionString))
            {
                if (periodSign == string.Empty || periodNumber == string.Empty) return true;
                connection.Open();
                SqlCommand sqlCmd = connection.CreateCommand();
                sqlCmd.CommandText = "SELECT COUNT(*) AS Expr1 FROM [1152014_НомерПериодОтч] WHERE (number = @number) AND (sign = @sign)";
                sqlCmd.Parameters.AddWithValue("@number", periodNumber);
                sqlCmd.Parameters.AddWithValue("@sign", periodSign);
                return (int)sqlCmd.ExecuteScalar() != 0;
            }
        }

        /// <summary>
        /// Same pattern as CheckAccountingPeriod, but against the type table. It needs a row
        /// matching both typeInf and the activity code.
        /// </summary>
        protected static bool CheckActivityKind(string activityKind, string typeInf)
        {
            var connectionString = DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString");
            if (connectionString == string.Empty) return true;  // если мы не можем проверить, пропускаем без проверки
            using (var connection = new SqlConnection(connectionString))
            {
                if (activityKind == string.Empty || typeInf == string.Empty) return true;
                connection.Open();
                SqlCommand sqlCmd = connection.CreateCommand();
                sqlCmd.CommandText = "SELECT COUNT(*) AS Expr1 FROM [1152014_ТипИнф] WHERE (typeInf = @typeInf) AND (code = @activityKind)";
                sqlCmd.Parameters.AddWithValue("@typeInf", typeInf);
                sqlCmd.Parameters.AddWithValue("@activityKind", activityKind);
                return (int)sqlCmd.ExecuteScalar() != 0;
            }
        }

        /// <summary>
        /// Same pattern again: the product code must be listed under the given activity kind in the
        /// product table.
        /// </summary>
        protected static bool CheckProductionCode(string productionCode, string activityKind)
        {
            var connectionString = DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString");
            if (connectionString == string.Empty) return true;  // если мы не можем проверить, пропускаем без проверки
            using (var connection = new SqlConnection(connectionString))
            {
                if (productionCode == string.Empty || activityKind == string.Empty) return true;
                connection.Open();
                SqlCommand sqlCmd = connection.CreateCommand();
                sqlCmd.CommandText = "SELECT COUNT(*) AS Expr1 FROM [1152014_П000000000003] WHERE (вид = @activityKind) AND (код = @productionCode)";
                sqlCmd.Parameters.AddWithValue("@activityKind", activityKind);
                sqlCmd.Parameters.AddWithValue("@productionCode", productionCode);
                return (int)sqlCmd.ExecuteScalar() != 0;
            }
        }

        /// <summary>
        /// Splits the current node's 33-character identifier into eight parts: 10 digits, the 9
        /// digits-or-asterisks after the "**", 4, 1, 2, 1, 2 and 2 digits. On a mismatch it returns
        /// eight empty strings, so callers can index all eight without checking Success.
        /// </summary>
        protected string[] GetSplittedIDDoc()
        {
            var idDoc = GetValue(".");
            var r = new Regex(@"^(\d{10})\*\*([\d\*]{9})(\d{4})(\d)(\d{2})(\d)(\d{2})(\d{2})$");
            var m = r.Match(idDoc);
            var splitted = new string[8];
            for(var i = 0; i < 8; i++)
                splitted[i] = m.Success ? m.Groups[i + 1].Value : "";
            return splitted;
        }

        /// <summary>
        /// Same layout as GetSplittedIDDoc, capturing characters 21–24. A missing or malformed
        /// identifier yields null, not an empty string.
        /// </summary>
        protected string GetAccountingYear()
        {
            var idDoc = GetValueIfExists("//Идентификатор_документа");
            var r = Regex.Match(idDoc, @"^\d{10}\*\*[\d\*]{9}(?<AccountingYear>\d{4})\d\d{2}\d\d{2}\d{2}$");
            if(!r.Success)
                return null;
            return r.Groups["AccountingYear"].Value;
        }

        /// <summary>
        /// Captures characters 26–27, the two digits after the single digit that follows the year.
        /// It returns null on a mismatch.
        /// </summary>
        protected string GetNomerPeriodOtch()
        {
            var idDoc = GetValueIfExists("//Идентификатор_документа");
            var r = Regex.Match(idDoc, @"^\d{10}\*\*[\d\*]{9}\d{4}\d(?<NomerPeriod>\d{2})\d\d{2}\d{2}$");
            if(!r.Success)
                return null;
            return r.Groups["NomerPeriod"].Value;
        }

        /// <summary>
        /// Captures characters 29–30 and returns null on a mismatch.
        /// </summary>
        protected string GetReportNumberInYear()
        {
            var idDoc = GetValueIfExists("//Идентификатор_документа");
            var r = Regex.Match(idDoc, @"^\d{10}\*\*[\d\*]{9}\d{4}\d\d{2}\d(?<ReportNumber>\d{2})\d{2}$");
            if(!r.Success)
                return null;
            return r.Groups["ReportNumber"].Value;
        }

        /// <summary>
        /// Expects exactly four comma-separated parts. Any other count, or an empty value, gives
        /// four empty strings so callers always receive four fields.
        /// </summary>
        protected string[] GetSplittedLicenceData()
        {
            var unsplitted = GetValue(".");
            string[] splitted = unsplitted.Split(',');
            if (unsplitted == "" || splitted.Length != 4)
                return new[] { "", "", "", "" };
            return splitted;
        }

        /// <summary>
        /// Returns the format used to join the four parts back together. With an empty current
        /// value the commas are left out, so four empty parts rejoin as "" rather than ",,,".
        /// </summary>
        protected string GetUnsplittedLicenceData()
        {
            if (GetValue(".") == "")
                return "{0}{1}{2}{3}";
            return "{0},{1},{2},{3}";
        }
        
        /// <summary>
        /// Every child element must be non-empty when the flag is "1", or every child empty when it
        /// is "2". Any other flag fails unless there are no children, since All on an empty
        /// sequence is true.
        /// </summary>
        protected bool IsLicenseCorrect(string prizNalichLic)
        {
            return ContextTreeNode.GetNodeList("*").All(child => (child.Value != "" && prizNalichLic == "1") || (child.Value == "" && prizNalichLic == "2"));
        }

        #endregion

        #region Заголовок сертификата

        /// <summary>
        /// Each requisite prefers the node taken from the document identifier and falls back to the
        /// plain node. Sign "2" with number "03" and year "2014" gives "квартал 03, год 2014".
        /// </summary>
        protected override string GetAccountPeriodDescription()
        {
            var godPeriodOtchID = GetRequisiteValue("//Год_периода_отчетности_в_идентификаторе_документа", "//Год_периода_отчетности");
            if (godPeriodOtchID == "")
                godPeriodOtchID = "реквизит не заполнен";
            var prizPeriodaOtchID = GetRequisiteValue("//Признак_периода_отчетности_в_идентификаторе_документа", "//Признак_периода_отчетности");
            var nomerPeriodaOtchID = GetRequisiteValue("//Номер_периода_отчетности_в_идентификаторе_документа", "//Номер_периода_отчетности");
            if (nomerPeriodaOtchID == "")
                nomerPeriodaOtchID = "реквизит не заполнен";
            // The placeholder text fills in only the year and the number. An empty or unknown sign
            // still ends in "период не задан".
            switch (prizPeriodaOtchID)
            {
                case "1":
                    return "месяц " + nomerPeriodaOtchID + ", год " + godPeriodOtchID;
                case "2":
                    return "квартал " + nomerPeriodaOtchID + ", год " + godPeriodOtchID;
                default:
                    return "период не задан";
            }
        }

        protected override string GetAccountDescription()
        {
            return "период отчетности: " + GetAccountPeriodDescription();
        }

        protected string AccountDescription()
        {
            return "Признак вида документа: " + GetDocumentSign() + "; период отчетности: " + GetAccountingPeriod();
        }

        /// <summary>
        /// The sign comes from //Признак_отчетного_периода, and the period number is used only for
        /// the monthly case. Signs "3", "6", "9" and "0" name quarters 1 through 4 and show only
        /// the year.
        /// </summary>
        protected string GetAccountingPeriod()
        {
            string accountingPeriodYear = GetValueIfExists("//Отчетный_год");
            string accountingPeriodSign = GetValueIfExists("//Признак_отчетного_периода");
            string accountingPeriodNumber = GetRequisiteValue("//Номер_периода_отчетности_в_идентификаторе_документа", "//Номер_периода_отчетности");
            switch (accountingPeriodSign)
            {
                case "1":
                    return "месяц " + accountingPeriodNumber + ", год " + accountingPeriodYear;
                case "3":
                    return "1-й квартал " + accountingPeriodYear + " года";
                case "6":
                    return "2-й квартал " + accountingPeriodYear + " года";
                case "9":
                    return "3-й квартал " + accountingPeriodYear + " года";
                case "0":
                    return "4-й квартал " + accountingPeriodYear + " года";
                default:
                    return "период не задан";
            }
        }

        #endregion

        #region Переносы

        /// <summary>
        /// If the identifier-derived node exists, its value wins even when it is empty. The
        /// semantic node is read only when that node is absent.
        /// </summary>
        private string GetRequisiteValue(string syntaxXpath, string semanticsXpath)
        {
            return Exists(syntaxXpath) ? GetValue(syntaxXpath) : GetValueIfExists(semanticsXpath);
        }

        #endregion

        #region Уникальность номера отчета

        /// <summary>
        /// Returns false if another stored record for the same taxpayer has the same year, the same
        /// quarter and the same report number.
        /// </summary>
        protected bool CheckUniqueNumberInQuarter(string IdDoc)
        {
            // The configuration switch is compared case-insensitively, so "true" or "True" also
            // skips the check.
            var disable = DomCustomConfiguration.GetValueIfExists("Testing.Forms.DisableUniqueNumberCheckForSpirtForms");
            if(disable.ToUpper() == "TRUE")
                return true;

            // The Substring calls below reach index 30, so shorter identifiers are rejected up
            // front.
            if(IdDoc == null || IdDoc.Length < 33)
                return false;
            // Joins the first 10 characters with the 9 after the "**" (indices 12–20), giving a
            // 19-character key without the asterisks.
            var ost10 = IdDoc.Substring(0, 10) + IdDoc.Substring(12, 9);

            var nomerPeriodOtch = IdDoc.Substring(26, 2);
            var number = IdDoc.Substring(29, 2);
            var year = IdDoc.Substring(21, 4);

            var connectionString = DomCustomConfiguration.GetValueIfExists("Database.Regusers.ConnectionString");
            using(var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT NUMREC FROM Files WHERE SHORTCUT LIKE @a24 or SHORTCUT LIKE @a7", connection);
                // In LIKE each "_" matches one character. The patterns take only the last year
                // digit, so "2014" contributes "4", and both the 5-character slice of the key and
                // the full key are searched.
                command.Parameters.AddWithValue("@a7", "a_" + ost10.Substring(5, 5) + "___" + year.Substring(3) + ".___");
                command.Parameters.AddWithValue("@a24", "a_" + ost10 + "___" + year.Substring(3) + ".___");

                using(var reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        var numrecHelper = ParseNumrec(reader.GetString(0));
                        // NUMREC values are split into keys Год, Период and Номер. A record counts
                        // as a clash only when all three agree, with the period compared by
                        // quarter, so months 01 and 03 clash.
                        if(numrecHelper["Год"] == year && InSameQuarter(numrecHelper["Период"], nomerPeriodOtch) && numrecHelper["Номер"] == number)
                            return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Builds the same Files search as CheckUniqueNumberInQuarter from the file identifier and
        /// a KPP value. It collects the numbers already used in the same year and quarter and
        /// returns the lowest free two-digit one.
        /// </summary>
        protected string GetUniqueNumberInQuarter(string year, string nomerPeriodOtch)
        {
            var IdFile = GetValueIfExists("//Идентификатор_файла");
            var ost10 = IdFile.Substring(0, 10);

            // //КППМО is the default and //КППМОП replaces it when the document-presented code is
            // "220". If the chosen node is empty, characters 12–20 of the file identifier are used
            // instead.
            var KPP = GetValueIfExists("//КППМО");
            if(GetValueIfExists("//Документ_представляется") == "220")      //если документ представлен ОП, то используем КППМОП
                KPP = GetValueIfExists("//КППМОП");
            if(KPP == string.Empty)
                KPP = GetValueIfExists("//Идентификатор_файла").Substring(12, 9);

            var connectionString = DomCustomConfiguration.GetValueIfExists("Database.Regusers.ConnectionString");

            using(var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                var command = new SqlCommand("SELECT NUMREC FROM Files WHERE SHORTCUT LIKE @a24 or SHORTCUT LIKE @a7", connection);
                command.Parameters.AddWithValue("@a7", "a_" + ost10.Substring(5, 5) + "___" + year.Substring(3) + ".___");
                command.Parameters.AddWithValue("@a24", "a_" + ost10 + KPP + "___" + year.Substring(3) + ".___");

                using(var reader = command.ExecuteReader())
                {
                    var freenums = new List<string>();
                    while(reader.Read())
                    {
                        var numrecHelper = ParseNumrec(reader.GetString(0));
                        // Only the quarter of the period matters, so a report for month 05
                        // reserves its number against months 04 and 06 too.
                        if(numrecHelper["Год"] == year && InSameQuarter(numrecHelper["Период"], nomerPeriodOtch))
                            freenums.Add(numrecHelper["Номер"]);
                    }
                    return GetFreeNum(freenums);
                }
            }
        }

        /// <summary>
        /// Both codes are looked up in quarterForMonth, so they must be two-digit forms such as
        /// "03", not "3".
        /// </summary>
        private static bool InSameQuarter(string baseNum, string newNum)
        {
            return quarterForMonth[baseNum] == quarterForMonth[newNum];
        }

        /// <summary>
        /// Splits text such as "Год:2014/Период:03/Номер:01" on '/' and then ':'. Segments without
        /// exactly one colon are skipped, and null or empty input gives an empty collection.
        /// </summary>
        private static System.Collections.Specialized.NameValueCollection ParseNumrec(string numrec)
        {
            var result = new System.Collections.Specialized.NameValueCollection();
            if(string.IsNullOrEmpty(numrec))
                return result;

            foreach(var pair in numrec.Split('/'))
            {
                var keyValue = pair.Split(':');
                if(keyValue.Length == 2)
                    result.Add(keyValue[0], keyValue[1]);
            }
            return result;
        }

        /// <summary>
        /// Tries "01" to "99" in order and returns the first not in the list, so {"01","02"} gives
        /// "03". If all 99 are taken it returns "XX".
        /// </summary>
        private static string GetFreeNum(List<string> list)
        {
            for(int i = 1; i < 100; i++)
            {
                var num = i.ToString("00");
                if(!list.Contains(num))
                    return num;
            }
            return "XX";
        }

        /// <summary>
        /// Maps two-digit month codes to their quarter, with "00" treated as quarter 4.
        /// </summary>
        private static readonly System.Collections.Specialized.NameValueCollection quarterForMonth = new System.Collections.Specialized.NameValueCollection
            {
                {"01", "1"},
                {"02", "1"},
                {"03", "1"},
                {"04", "2"},
                {"05", "2"},
                {"06", "2"},
                {"07", "3"},
                {"08", "3"},
                {"09", "3"},
                {"10", "4"},
                {"11", "4"},
                {"12", "4"},
                {"00", "4"},
            };

        #endregion
    }
}
