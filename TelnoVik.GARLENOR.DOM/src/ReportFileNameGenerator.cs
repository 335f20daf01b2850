/*
 * Builds report file names from office codes, taxpayer identifiers, a year and a report number,
 * with the name itself formed by FileName.GetFileName. The current route draws the number at
 * random, outside the block of numbers opened by the configured first report number. The older
 * route keeps a counter per inn, kpp and year in the RecNumbers table. CalculateNextIdDoc reads
 * that counter inside a rolled-back transaction, and UpdateNumber writes it back under its own
 * connection. The connection string and the first report number come from DomCustomConfiguration.
 */
#region using

using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using TelnoVik.GARLENOR.DOM.Configuration;

#endregion

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Генератор имен файлов отчетов. Каждый алгоритм хранится в отдельном классе, а класс для конкретных генераторов тут.
    /// </summary>
    public static class ReportFileNameGenerator
    {
        // Возвращает первый номер отчета, установленный в настройках
        private static int StartingReportNumber
        {
            get
            {
                // The setting must be two to four digits followed by 0001, e.g. "20080001"; the
                // property returns one less, 20080000, so adding one yields the first number.
                string firstReportNumberString = DomCustomConfiguration.GetValue(theFirstReportNumberParamName);

                if (!theFirstReportNumberStringRegex2008.IsMatch(firstReportNumberString))
                    throw new FormatException("Указанный в настройках первый номер '" + firstReportNumberString + "' отчета не соответствует формату '####0001'");

                // в сравнениях итоговых номеров отчета ИМЕННО так (а не от этого числа)
                return Convert.ToInt32(firstReportNumberString) - 1;
            }
        }

        [Obsolete("Use GetFileNameWithRandomUniqueNumber()")]
        public static string GetFileName(string imnsCode, string mriCode, string inn, string kpp, int year)
        {
            // Reads the next number, builds the name, then stores the number; the read and the
            // store use separate connections and transactions.
            int nextId = CalculateNextIdDoc(inn, kpp, year);
            string filename = FileName.GetFileName(imnsCode, mriCode, inn, kpp, year, nextId);
            UpdateNumber(inn, kpp, year, nextId);
            return filename;
        }

        public static string GetFileNameWithRandomUniqueNumber(string imnsCode, string mriCode, string inn, string kpp, int year)
        {
            // Unlike GetFileName, nothing is stored in the database.
            int nextId = GetNextRandomNumber();
            return FileName.GetFileName(imnsCode, mriCode, inn, kpp, year, nextId);
        }

        public static int CalculateNextIdDoc(string inn, string kpp, int year)
        {
            // A 12-character inn or a null kpp gives an empty kpp, so such records share one
            // counter per inn and year.
            if (kpp == null || inn.Length == 12) kpp = "";
            // Two-digit years are widened: 81 to 99 become 1981 to 1999, and 0 to 80 become 2000
            // to 2080; e.g. 9 gives 2009.
            if (year < 100) year += (year > 80 ? 1900 : 2000);

            using (var connection = new SqlConnection(DomCustomConfiguration.GetValue(connectionStringParamName)))
            {
                connection.Open();

                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // The transaction only reads and is always rolled back, so this method
                        // never changes the table.
                        int? currentNumber = FindCurrentNumber(inn, kpp, year, transaction);
                        // With no row, counting starts from the configured base, e.g. 20080000
                        // gives 20080001; the modulus keeps eight digits, so 99999999 wraps to 0.
                        return ((currentNumber ?? StartingReportNumber) + 1) % 100000000;
                    }
                    finally
                    {
                        transaction.Rollback();
                    }
                }
            }
        }

        public static int GetNextRandomNumber()
        {
            // E.g. a configured 20080001 gives the base 20080000 and the prefix 2008.
            var startingReportNumberPrefix = StartingReportNumber / 10000;
            var bytes = new byte[4];
            int result;
            do
            {
                rng.GetBytes(bytes);
                // Draws a 32-bit value from the shared cryptographic generator and cuts it to 0 to
                // 99999999; with prefix 2008, draws in 20080000 to 20089999 are retried, so a
                // random number never falls in the sequential block.
                result = (int)(BitConverter.ToUInt32(bytes, 0) % 100000000);
            } while(result / 10000 == startingReportNumberPrefix);
            return result;
        }

        #region непубличное API для работы с БД

        [Obsolete("You should use GetNextRandomNumber()")]
        public static bool UpdateNumber(string reportShortFilename)
        {
            return UpdateNumber(reportShortFilename, false);
        }

        [Obsolete("You should use GetNextRandomNumber()")]
        public static bool UpdateNumber(string reportShortFilename, bool ignoreUniquenessCheck)
        {
            //   reportShortFilename - короткое имя отчета (без директоириё, суффиксов и т.д.)

            string[] parts = reportShortFilename.Split('.')[0].Split('_');

            // The name before the first dot is split on underscores. The first part minus its
            // first character is the inn, the second part is the kpp only when there are five
            // parts, and the last two parts are year and number. For example, "A_B_C_D_E" gives
            // kpp B, year D and number E, and with four parts the kpp is empty.
            string inn = parts[0].Substring(1);
            string kpp = (parts.Length == 5 ? parts[1] : "");
            // Int32.Parse throws FormatException when the year or number part is not an integer.
            int year = Int32.Parse(parts[parts.Length - 2]);
            int number = Int32.Parse(parts[parts.Length - 1]);

            return UpdateNumber(inn, kpp, year, number, ignoreUniquenessCheck);
        }

        [Obsolete("You should use GetNextRandomNumber()")]
        public static bool UpdateNumber(string inn, string kpp, int year, int newNumber)
        {
            return UpdateNumber(inn, kpp, year, newNumber, false);
        }

        [Obsolete("You should use GetNextRandomNumber()")]
        public static bool UpdateNumber(string inn, string kpp, int year, int newNumber, bool ignoreUniquenessCheck)
        {
            // Same kpp and year normalization as CalculateNextIdDoc, so both address the same row.
            if (kpp == null || inn.Length == 12) kpp = "";
            if (year < 100) year += (year > 80 ? 1900 : 2000);

            using (var connection = new SqlConnection(DomCustomConfiguration.GetValue(connectionStringParamName)))
            {
                connection.Open();

                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    try
                    {
                        int? currentNumber = FindCurrentNumber(inn, kpp, year, transaction);

                        // With no row yet, the number is inserted as the first one, with no
                        // comparison.
                        if (!currentNumber.HasValue)
                            return InsertFirstNumber(inn, kpp, year, newNumber, transaction);

                        // The stored number may only grow: an equal or smaller number returns true
                        // without writing when ignoreUniquenessCheck is set, and throws
                        // ArgumentException otherwise.
                        if (currentNumber >= newNumber)
                        {
                            if (ignoreUniquenessCheck) return true;
                            string message = String.Format("Новый номер отчета должен быть больше старого! (Старый номер={0}, новый={1})", currentNumber, newNumber);
                            throw new ArgumentException(message, "newNumber");
                        }

                        using (var updateCommand = new SqlCommand(updateCmd, connection, transaction))
                        {
                            updateCommand.Parameters.AddWithValue("@inn", inn);
                            updateCommand.Parameters.AddWithValue("@kpp", kpp);
                            updateCommand.Parameters.AddWithValue("@year", year);
                            updateCommand.Parameters.AddWithValue("@newNumber", newNumber);
                            // Returns whether any row was updated.
                            return updateCommand.ExecuteNonQuery() > 0;
                        }
                    }
                    finally
                    {
                        // The commit sits in finally, so it runs on every path, including the
                        // early returns and the thrown ArgumentException.
                        transaction.Commit();
                    }
                }
            }
        }

        private static readonly string findCurrentNumberCmd = "select [number] from [RecNumbers] where [inn] = @inn and [kpp] = @kpp and [year] = @year";
        private static readonly string insert1StNumberCmd = "insert into [RecNumbers] ([inn], [kpp], [year], [number]) values (@inn, @kpp, @year, @number)";
        private static readonly string updateCmd = "update [RecNumbers] set [number] = @newNumber where [inn] = @inn and [kpp] = @kpp and [year] = @year";

        /// <summary>
        /// ExecuteScalar returns null when no row matches, and the cast turns that into an empty
        /// int?.
        /// </summary>
        private static int? FindCurrentNumber(string inn, string kpp, int year, SqlTransaction transaction)
        {
            using (var findCurrentNumberCommand = new SqlCommand(findCurrentNumberCmd, transaction.Connection, transaction))
            {
                findCurrentNumberCommand.Parameters.AddWithValue("@inn", inn);
                findCurrentNumberCommand.Parameters.AddWithValue("@kpp", kpp);
                findCurrentNumberCommand.Parameters.AddWithValue("@year", year);
                return (int?)findCurrentNumberCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Inserts the counter row; on SqlException it looks again in the same transaction,
        /// returning false if a row now exists and rethrowing the error wrapped if none does.
        /// </summary>
        private static bool InsertFirstNumber(string inn, string kpp, int year, int number, SqlTransaction transaction)
        {
            try
            {
                using (var insert1StNumberCommand = new SqlCommand(insert1StNumberCmd, transaction.Connection, transaction))
                {
                    insert1StNumberCommand.Parameters.AddWithValue("@inn", inn);
                    insert1StNumberCommand.Parameters.AddWithValue("@kpp", kpp);
                    insert1StNumberCommand.Parameters.AddWithValue("@year", year);
                    insert1StNumberCommand.Parameters.AddWithValue("@number", number);

                    return insert1StNumberCommand.ExecuteNonQuery() > 0;
                }
            }
            // основной сценарий - параллельный вызов двух потоков
            catch (SqlException ex)
            {
                if (FindCurrentNumber(inn, kpp, year, transaction) == null)
                {
                    string message = String.Format("Не удалось создать новую запись inn={0}, kpp={1}, year={2}", inn, kpp, year);
                    throw new InvalidOperationException(message, ex);
                }
                return false;
            }
        }

        #endregion

        #region константы

        /// <summary>
        /// Two to four digits followed by 0001, so the whole setting is six to eight digits.
        /// </summary>
        private static readonly Regex theFirstReportNumberStringRegex2008 = new Regex(@"^\d{2,4}0001$");

        private const string tableName = "RecNumbers";

        private const string connectionStringParamName = "Database.Regusers.ConnectionString";

        private const string theFirstReportNumberParamName = "DocumentCirculation.TheFirstReportNumber";

        // статическое поле - генератор криптографически стойких псевдослучайных последовательностей байт
        private static readonly RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

        #endregion
    }
}
