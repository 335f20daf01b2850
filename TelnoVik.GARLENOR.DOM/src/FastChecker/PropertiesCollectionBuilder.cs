/*
 * Collects a fixed set of requisite codes from the checked lines and turns them into a
 * PropertiesCollection of string properties. Some properties are copied directly. Others are
 * derived: INN and KPP are cut from ИдФайл, a month flag comes from ПризПериодОтч, a KPP is chosen
 * by ДокПредст, and Russian descriptions are built for the document kind and reporting period.
 * AddRequisite is called for the lines first, and Build then reads whatever was stored, treating
 * absent codes as null.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    internal class PropertiesCollectionBuilder
    {
        private readonly FormatDescription format;
        private readonly HashSet<string> necessaryRequisites;
        /// <summary>
        /// StringDictionary returns null for a missing key and compares keys case-insensitively.
        /// </summary>
        private readonly StringDictionary requisites;
        public PropertiesCollectionBuilder(FormatDescription format)
        {
            this.format = format;
            necessaryRequisites = new HashSet<string> { "КНД", "ВерФОтч", "КППЮЛ", "КППОП", "ИдПол", "НаимФОтч", "ПризПериодОтч", "ПризВидДок", "НомерКорр", "ГодПериодОтч", "НомерПериодОтч", "ДокПредст", "ТипИнф", "ИдФайл" };
            requisites = new StringDictionary();
        }
        /// <summary>
        /// Codes outside the fixed set are dropped without error.
        /// </summary>
        public void AddRequisite(string code, string value)
        {
            if (IsNecessary(code))
                SaveRequisite(code, value);
        }
        public PropertiesCollection Build()
        {
            return new PropertiesCollection {
                {"INN", GetInn()},
                {"KPP", GetKpp()},
                {"IDPol", requisites["ИдПол"]},
                {"FormName", requisites["НаимФОтч"]},
                {"AccountDescription", GetAccountDescription()},
                {"AccountingPeriod", GetAccountPeriodDescription()},
                {"FormCode", format.LegacyCode},
                {"IsMonthForm", GetIsMonthForm()},
                {"KND", requisites["КНД"]},
                {"FormVersion", requisites["ВерФОтч"]},
                {"YearOfAccountingPeriod", requisites["ГодПериодОтч"]},
                {"NomerPeriodOtch", requisites["НомерПериодОтч"]},
                {"PrizPeriodOtch", requisites["ПризПериодОтч"]},
                {"PrizVidDok", requisites["ПризВидДок"]},
                {"NumKorr", requisites["НомерКорр"]},
                {"CollectedKpp", GetCollectedKpp()},
                {"TypeInf", requisites["ТипИнф"]}
            };
        }
        private void SaveRequisite(string code, string value)
        {
            // Add throws ArgumentException if the same code arrives twice, so each necessary code
            // may appear only once in the file.
            requisites.Add(code, value);
        }
        private bool IsNecessary(string code)
        {
            return necessaryRequisites.Contains(code);
        }
        private string GetIsMonthForm()
        {
            // Gives "true" only when ПризПериодОтч is exactly "1"; otherwise, including when it is
            // absent, gives "false".
            return (requisites["ПризПериодОтч"] == "1").ToString().ToLower();
        }
        private string GetCollectedKpp()
        {
            // "210" takes КППЮЛ; "220" or "221" prefer КППОП and fall back to КППЮЛ; any other
            // value, or an absent ДокПредст, gives null.
            switch (requisites["ДокПредст"])
            {
                case "210":
                    return requisites["КППЮЛ"];
                case "220":
                case "221":
                    return requisites["КППОП"]??requisites["КППЮЛ"];
            }
            return null;
        }
        private string GetInn()
        {
            var innAndKpp = requisites["ИдФайл"];
            var inn = string.Empty;
            if (!string.IsNullOrEmpty(innAndKpp))
            {
                // Characters 10 and 11 decide the length: "1234567890**…" gives "1234567890", and
                // otherwise the first 12 characters are taken. A value shorter than 12 characters
                // makes Substring throw.
                if (innAndKpp.Substring(10, 2) == "**")
                    inn = innAndKpp.Substring(0, 10);
                else
                    inn = innAndKpp.Substring(0, 12);
            }
            return inn;
        }

        private string GetKpp()
        {
            var innAndKpp = requisites["ИдФайл"];
            // Takes the 9 characters from position 12 unless they are all asterisks, so ИдФайл
            // needs at least 21 characters here.
            if (!string.IsNullOrEmpty(innAndKpp) && innAndKpp.Substring(12, 9) != "*********")
                return innAndKpp.Substring(12, 9);
            return null;
        }
        private string GetAccountDescription()
        {
            return "код: " + requisites["КНД"] + "; признак вида документа: " + GetDocumentSign() + "; период отчетности: " + GetAccountPeriodDescription();
        }
        private string GetAccountPeriodDescription()
        {
            // An empty or missing year becomes "реквизит не заполнен".
            var year = requisites["ГодПериодОтч"];
            if (string.IsNullOrEmpty(year))
                year = "реквизит не заполнен";
            var month = string.Empty;
            // A missing НомерПериодОтч leaves the month empty, while one that is present but empty
            // is marked "реквизит не заполнен".
            if (requisites["НомерПериодОтч"] != null)
            {
                month = requisites["НомерПериодОтч"];
                if (month == string.Empty)
                    month = "реквизит не заполнен";
            }
            // A missing ПризПериодОтч is null and falls to the default branch. For example, "3"
            // with НомерПериодОтч N and year G gives "квартал N, год G".
            switch (requisites["ПризПериодОтч"])
            {
                case "":
                case "0":
                    return "год " + year;
                case "1":
                    return "месяц " + month + ", год " + year;
                case "2":
                    return "иной";
                case "3":
                    return "квартал " + month + ", год " + year;
                case "6":
                    return "полугодие " + year + " года";
                case "9":
                    return "9 месяцев " + year + " года";
                default:
                    return "период не задан";
            }
        }
        private string GetDocumentSign()
        {
            var docType = requisites["ПризВидДок"];
            var correctionNum = requisites["НомерКорр"];
            // Only "1" and "3" are recognized; for "3", an empty or missing НомерКорр is replaced
            // by "реквизит не заполнен".
            switch (docType)
            {
                case "1":
                    return "первичный";
                case "3":
                    return "корректирующий; номер корректировки: " + (!string.IsNullOrEmpty(correctionNum) ? correctionNum : "реквизит не заполнен");
                default:
                    return "реквизит не задан";
            }
        }
    }
}
