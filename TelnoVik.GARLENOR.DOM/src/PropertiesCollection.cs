/*
 * Name-value collection of report properties in which the first value added for a name is kept. It
 * can be filled from text with one name and value per line, separated by a tab, and exposes fixed
 * keys through getters that return null when the key is absent.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
    public class PropertiesCollection : NameValueCollection
    {
        public PropertiesCollection(string s)
        {
            // A line with two tab-separated parts adds name and value, one part adds the name with
            // an empty value, and more parts are skipped, e.g. "INN\t123" adds INN=123, "KPP" adds
            // KPP="", "a\tb\tc" adds nothing.
            foreach (string line in s.Split('\n'))
            {
                var parts = line.Split('\t');
                if (parts.Length == 2)
                    Add(parts[0], parts[1]);
                else if(parts.Length == 1)
                    Add(parts[0], "");
            }
        }

        public PropertiesCollection()
        {
        }

        public string INN { get { return this["INN"]; } }
        public string KPP { get { return this["KPP"]; } }
        public string CorrectFileName { get { return this["CorrectFileName"]; } }
        public string IDPol { get { return this["IDPol"]; } }
        public string FormName { get { return this["FormName"]; } }
        public string AccountDescription { get { return this["AccountDescription"]; } }
        public string AccountingPeriod { get { return this["AccountingPeriod"]; } }
        public string FormCode { get { return this["FormCode"]; } }
        public string IsMonthForm { get { return this["IsMonthForm"]; } }
        public string KND { get { return this["KND"]; } }
        public string FormVersion { get { return this["FormVersion"]; } }
        public string HasAnyForm { get { return this["HasAnyForm"]; } }
        public string YearOfAccountingPeriod { get { return this["YearOfAccountingPeriod"]; } }
        public string NomerPeriodOtch { get { return this["NomerPeriodOtch"]; } }
        public string PrizPeriodOtch { get { return this["PrizPeriodOtch"]; } }
        public string PrizVidDok { get { return this["PrizVidDok"]; } }
        public string NumKorr { get { return this["NumKorr"]; } }
        public string AccountingPeriodYearInDocumentIdentifier { get { return this["AccountingPeriodYearInDocumentIdentifier"]; } }
        public string CollectedKpp { get { return this["CollectedKpp"]; } }
        public string SeriesNum { get { return this["SeriesNum"]; } }
        public string TypeInf { get { return this["TypeInf"]; } }
        public string SpirtKND { get { return this["SpirtKND"]; } }
        public string ReportingYear { get { return this["ReportingYear"]; } }
        /// <summary>
        /// The key is ReportKPP; the parameterless NameValueCollection uses a case-insensitive
        /// comparer, so any casing of the key reaches the same entry.
        /// </summary>
        public string ReportKpp { get { return this["ReportKPP"]; } }

        /// <summary>
        /// When Get already returns a value for the name, the new value is dropped; the indexer
        /// setter is not overridden and still replaces.
        /// </summary>
        public override void Add(string name, string value)
        {
            if (Get(name) == null)
                base.Add(name, value);
        }

        /// <summary>
        /// Copies only the names this collection lacks, so its own values take precedence over the
        /// merged-in ones.
        /// </summary>
        public void MergeWith(PropertiesCollection propertiesToMergeWith)
        {
            foreach (var name in propertiesToMergeWith.Keys.Cast<string>().Where(name => Get(name) == null))
                base.Add(name, propertiesToMergeWith[name]);
        }
    }
}
