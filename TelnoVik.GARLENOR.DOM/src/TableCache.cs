/*
 * Loads reference directories from the SQL Server database given by configuration and answers
 * membership questions against them in memory. The region, district, town, settlement and street
 * directories are read eagerly by static initializers when TableCache is first used. Arbitrary
 * table/column sets are fetched lazily on first request. Lookups trim trailing spaces from their
 * arguments and compare case-insensitively, mostly with a Russian-culture comparer. Nothing loaded
 * is ever refreshed, so later database changes are not seen by a running process.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Configuration;

namespace TelnoVik.GARLENOR.DOM
{
    public static class TableCache
    {
        /// <summary>
        /// Produces the set of values for one column; it lets the lazy cache fetch either through a
        /// new connection or through a caller's open one.
        /// </summary>
        private delegate HashSet<string> FetchDelegate(string tableName, string columnName);

        /// <summary>
        /// Must stay declared above the fetching initializers, because static field initializers
        /// run in textual order. If it were declared later, those dictionaries would receive null
        /// and fall back to case-sensitive default comparison.
        /// </summary>
        private static readonly StringComparer ciStringComparer = StringComparer.Create(new System.Globalization.CultureInfo("ru-RU"), true);

        #region Database levels

        /// <summary>
        /// Read from configuration on every access, so each new connection uses the current
        /// setting.
        /// </summary>
        private static string DbConnectionString
        {
            get { return DomCustomConfiguration.GetValueIfExists("Database.System.ConnectionString"); }
        }
        #endregion

        /// <summary>
        /// Table name → column name → set of column values, filled lazily by
        /// CheckValuePresenceInternal.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, HashSet<string>>> referenceTables = new Dictionary<string, Dictionary<string, HashSet<string>>>(ciStringComparer);

        /// <summary>
        /// The first call for a table/column pair opens and closes its own connection to fetch the
        /// column; later calls use only the cache.
        /// </summary>
        public static bool CheckValuePresence(string tableName, string columnName, string value)
        {
            return CheckValuePresenceInternal(tableName, columnName, value, FetchColumnFromTable);
        }

        /// <summary>
        /// The caller's connection must already be open. It is used only when the column is not
        /// cached yet and is not closed here.
        /// </summary>
        public static bool CheckValuePresence(string tableName, string columnName, string value, SqlConnection openedConnection)
        {
            return CheckValuePresenceInternal(tableName, columnName, value, (tn, cn) => FetchColumnFromTable(tn, cn, openedConnection));
        }

        private static HashSet<string> FetchColumnFromTable(string tableName, string columnName)
        {
            using (var connection = new SqlConnection(DbConnectionString))
            {
                connection.Open();
                return FetchColumnFromTable(tableName, columnName, connection);
            }
        }

        /// <summary>
        /// Brackets in the names are doubled so they stay inside the bracketed identifiers. Values
        /// are stored via ToString, so a NULL cell becomes an empty string. Values are stored
        /// untrimmed, while lookups trim the searched value.
        /// </summary>
        private static HashSet<string> FetchColumnFromTable(string tableName, string columnName, SqlConnection connection)
        {
            var query = "SELECT [" + columnName.Replace("]", "]]") + "] FROM [" + tableName.Replace("]", "]]") + "]";
            var hashset = new HashSet<string>(ciStringComparer);
            using (var command = new SqlCommand(query, connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        hashset.Add(string.Intern(reader[0].ToString()));
                    return hashset;
                }
            }
        }

        #region simple tables

        /// <summary>
        /// Filled during type initialization. A database failure here surfaces as a
        /// TypeInitializationException on any use of TableCache.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, HashSet<string>>> simpleAddressReferenceTables = FetchSimpleAddressTables();

        /// <summary>
        /// Builds table → code → names over one shared connection. Rows repeating a code merge
        /// their names: two TOWNS rows with code K and names P and Q give K → {P, Q}.
        /// </summary>
        private static Dictionary<string, Dictionary<string, HashSet<string>>> FetchSimpleAddressTables()
        {
            var result = new Dictionary<string, Dictionary<string, HashSet<string>>>(ciStringComparer);
            using (var connection = new SqlConnection(DbConnectionString))
            {
                connection.Open();

                // Each entry names a table, its code column and its name column; these three
                // tables are the only keys CheckAddressPresence can use.
                var tablesData = new[]
                                     {
                                         new SimpleAddressColumns("REGIONS", "kod", "name"),
                                         new SimpleAddressColumns("RAION", "kod_r", "name_rn"),
                                         new SimpleAddressColumns("TOWNS", "kod_r", "name_town")
                                     };
                foreach (var tableData in tablesData)
                {
                    result[tableData.table] = new Dictionary<string, HashSet<string>>(ciStringComparer);
                    var query = "select [" + tableData.code + "], [" + tableData.name + "] from [" + tableData.table + "]";
                    using (var command = new SqlCommand(query, connection))
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // A NULL or non-string cell becomes "", so such rows are filed
                                // under the empty key.
                                string code = string.Intern(reader[0] as string ?? "");
                                string name = string.Intern(reader[1] as string ?? "");
                                if (!result[tableData.table].ContainsKey(code))
                                    result[tableData.table][code] = new HashSet<string>(ciStringComparer);
                                result[tableData.table][code].Add(name);
                            }
                        }
                    }
                }

                return result;
            }
        }

        #endregion
        #region complex tables

        #region naspunkt

        /// <summary>
        /// Region code → town → settlement name → set of districts. A settlement outside any town
        /// sits under the empty town key.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Dictionary<string, HashSet<string>>>> naspunktAddressReferenceTable = FetchNaspunktTable();

        /// <summary>
        /// Each row adds its district to the set for its code, town and name, creating missing
        /// levels on the way.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, HashSet<string>>>> FetchNaspunktTable()
        {
            var result = new Dictionary<string, Dictionary<string, Dictionary<string, HashSet<string>>>>(ciStringComparer);
            using (var connection = new SqlConnection(DbConnectionString))
            {
                connection.Open();
                const string query = "select [kod_r], [town], [name_np], [district] from [naspunkt]";
                using (var command = new SqlCommand(query, connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string code = string.Intern(reader[0] as string ?? "");
                            string town = string.Intern(reader[1] as string ?? "");
                            string name = string.Intern(reader[2] as string ?? "");
                            string district = string.Intern(reader[3] as string ?? "");
                            if (!result.ContainsKey(code))
                                result[code] = new Dictionary<string, Dictionary<string, HashSet<string>>>(ciStringComparer);
                            if (!result[code].ContainsKey(town))
                                result[code][town] = new Dictionary<string, HashSet<string>>(ciStringComparer);
                            if (!result[code][town].ContainsKey(name))
                                result[code][town][name] = new HashSet<string>(ciStringComparer);
                            result[code][town][name].Add(district);
                        }
                        return result;
                    }
                }
            }
        }

        #endregion
        #region streets

        /// <summary>
        /// Region code → settlement → branch holding both all streets of that settlement and its
        /// streets grouped by town.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, StreetsTableCacheTownStreetBranch>> streetsAddressReferenceTable = FetchStreetsTable();

        private static Dictionary<string, Dictionary<string, StreetsTableCacheTownStreetBranch>> FetchStreetsTable()
        {
            // Only this outer level compares region codes ordinally ignoring case; the inner
            // levels use the Russian-culture comparer.
            var result = new Dictionary<string, Dictionary<string, StreetsTableCacheTownStreetBranch>>(StringComparer.OrdinalIgnoreCase);
            using (var connection = new SqlConnection(DbConnectionString))
            {
                connection.Open();
                const string query = "select [kod_r], [town], [punkt], [street] from [streets]";
                using (var command = new SqlCommand(query, connection))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string code = string.Intern(reader[0] as string ?? "");
                            string town = string.Intern(reader[1] as string ?? "");
                            string punkt = string.Intern(reader[2] as string ?? "");
                            string street = string.Intern(reader[3] as string ?? "");
                            if (!result.ContainsKey(code))
                                result[code] = new Dictionary<string, StreetsTableCacheTownStreetBranch>(ciStringComparer);
                            if (!result[code].ContainsKey(punkt))
                                result[code][punkt] = new StreetsTableCacheTownStreetBranch(ciStringComparer);
                            if (!result[code][punkt].townStreet.ContainsKey(town))
                                result[code][punkt].townStreet[town] = new HashSet<string>(ciStringComparer);
                            // Each street goes into two places: its town's set and the
                            // settlement-wide set. This serves lookups both with and without a
                            // town.
                            result[code][punkt].townStreet[town].Add(street);
                            result[code][punkt].street.Add(street);
                        }
                        return result;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region CheckAddressPresence

        /// <summary>
        /// tableName must be REGIONS, RAION or TOWNS, or the indexer throws KeyNotFoundException.
        /// Only trailing spaces are removed, so " K" does not match "K".
        /// </summary>
        public static bool CheckAddressPresence(string tableName, string code, string name)
        {
            code = code.TrimEnd(' ');
            name = name.TrimEnd(' ');
            return simpleAddressReferenceTables[tableName].ContainsKey(code) &&
                   simpleAddressReferenceTables[tableName][code].Contains(name);
        }

        /// <summary>
        /// Matches a settlement listed under the town with any district.
        /// </summary>
        public static bool CheckNaspunktPresence(string code, string town, string name)
        {
            code = code.TrimEnd(' ');
            town = town.TrimEnd(' ');
            name = name.TrimEnd(' ');
            return CheckNaspunktPresenceTrimmed(code, town, name);
        }

        /// <summary>
        /// Also requires the district to be in the settlement's set; "" matches rows whose district
        /// was empty or NULL. The &amp;&amp; stops evaluation before the indexers, which would
        /// throw on a missing key.
        /// </summary>
        public static bool CheckNaspunktPresence(string code, string town, string name, string district)
        {
            code = code.TrimEnd(' ');
            town = town.TrimEnd(' ');
            name = name.TrimEnd(' ');
            district = district.TrimEnd(' ');
            return CheckNaspunktPresenceTrimmed(code, town, name) &&
                   naspunktAddressReferenceTable[code][town][name].Contains(district);
        }
        private static bool CheckNaspunktPresenceTrimmed(string code, string town, string name)
        {
            return naspunktAddressReferenceTable.ContainsKey(code) &&
                naspunktAddressReferenceTable[code].ContainsKey(town) &&
                naspunktAddressReferenceTable[code][town].ContainsKey(name);
        }

        /// <summary>
        /// Returns null for an unknown code. When one code has several names, any one of them may
        /// be returned, since HashSet order is unspecified.
        /// </summary>
        public static string GetRegionNameByCode(string code)
        {
            code = code.TrimEnd(' ');
            HashSet<string> regionNames;
            simpleAddressReferenceTables["REGIONS"].TryGetValue(code, out regionNames);
            return regionNames == null ? null : regionNames.FirstOrDefault();
        }

        /// <summary>
        /// True when any street row exists for the settlement in the region, regardless of town.
        /// </summary>
        public static bool CheckStreetPresence(string code, string punkt)
        {
            code = code.TrimEnd(' ');
            punkt = punkt.TrimEnd(' ');
            return streetsAddressReferenceTable.ContainsKey(code) &&
                   streetsAddressReferenceTable[code].ContainsKey(punkt);
        }

        /// <summary>
        /// Searches the settlement-wide street set, so the town stored with the street is ignored.
        /// </summary>
        public static bool CheckStreetPresence(string code, string punkt, string street)
        {
            code = code.TrimEnd(' ');
            punkt = punkt.TrimEnd(' ');
            street = street.TrimEnd(' ');
            return streetsAddressReferenceTable.ContainsKey(code) &&
                   streetsAddressReferenceTable[code].ContainsKey(punkt) &&
                   streetsAddressReferenceTable[code][punkt].street.Contains(street);
        }

        /// <summary>
        /// True when the town has at least one street under the given settlement key.
        /// </summary>
        public static bool CheckStreetPresenceInTown(string code, string punkt, string town)
        {
            code = code.TrimEnd(' ');
            punkt = punkt.TrimEnd(' ');
            town = town.TrimEnd(' ');
            return streetsAddressReferenceTable.ContainsKey(code) &&
                   streetsAddressReferenceTable[code].ContainsKey(punkt) &&
                   streetsAddressReferenceTable[code][punkt].townStreet.ContainsKey(town);
        }

        /// <summary>
        /// Requires the street within the given town and settlement key, not only somewhere in the
        /// settlement.
        /// </summary>
        public static bool CheckStreetPresenceInTown(string code, string punkt, string town, string street)
        {
            code = code.TrimEnd(' ');
            punkt = punkt.TrimEnd(' ');
            town = town.TrimEnd(' ');
            street = street.TrimEnd(' ');
            return streetsAddressReferenceTable.ContainsKey(code) &&
                   streetsAddressReferenceTable[code].ContainsKey(punkt) &&
                   streetsAddressReferenceTable[code][punkt].townStreet.ContainsKey(town) &&
                   streetsAddressReferenceTable[code][punkt].townStreet[town].Contains(street);
        }

        #endregion

        /// <summary>
        /// Each table has its own lock, so loading one table does not block lookups in another. The
        /// fetch runs while holding the table's lock, so concurrent first requests for a column
        /// wait rather than fetch twice. Example: the first CheckValuePresence("state", "kod", "abc
        /// ") trims the value to "abc", creates the empty "state" entry, fetches column kod, stores
        /// it and searches it.
        /// </summary>
        private static bool CheckValuePresenceInternal(string tableName, string columnName, string value, FetchDelegate fetchDelegate)
        {
            value = value.TrimEnd(' ');
            // The outer lock guards creating and reading the per-table dictionary.
            Dictionary<string, HashSet<string>> table;
            lock (referenceTables)
            {
                if (!referenceTables.ContainsKey(tableName))
                    referenceTables[tableName] = new Dictionary<string, HashSet<string>>(ciStringComparer);
                table = referenceTables[tableName];
            }
            HashSet<string> hashset;
            lock (table)
            {
                if (!table.ContainsKey(columnName))
                {
                    // The column name is interned before becoming a key, so every cached key for
                    // the same name is one shared instance.
                    columnName = string.Intern(columnName);
                    table[columnName] = fetchDelegate(tableName, columnName);
                }
                hashset = table[columnName];
            }
            // The set is searched outside the lock. This is fine because it is never modified once it
            // has been stored.
            return hashset.Contains(value);
        }

    }

    /// <summary>
    /// Names one simple directory table together with its code column and its name column.
    /// </summary>
    internal class SimpleAddressColumns
    {
        public readonly string table;
        public readonly string code;
        public readonly string name;

        public SimpleAddressColumns(string table, string code, string name)
        {
            this.table = table;
            this.code = code;
            this.name = name;
        }
    }


    /// <summary>
    /// Per-settlement street data: the union of all its streets, plus the same streets grouped by
    /// the town recorded with them.
    /// </summary>
    internal class StreetsTableCacheTownStreetBranch
    {
        public readonly HashSet<string> street;
        public readonly Dictionary<string, HashSet<string>> townStreet;

        public StreetsTableCacheTownStreetBranch(IEqualityComparer<string> stringComparer)
        {
            street = new HashSet<string>(stringComparer);
            townStreet = new Dictionary<string, HashSet<string>>(stringComparer);
        }
    }
}
