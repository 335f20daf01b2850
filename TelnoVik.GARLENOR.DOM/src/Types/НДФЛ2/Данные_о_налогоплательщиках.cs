/*
 * Adds two duplicate checks across all taxpayer records to the base checks. Check stores the node,
 * clears both collections, runs base.Check, then walks each Данные_о_налогоплательщике child.
 * CheckTaxPayerUniqueness reports records whose identity key repeats. CheckPersonUniqueness maps
 * each passport number to a name-and-INN description and reports a number shared by different
 * descriptions.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class Данные_о_налогоплательщиках : DefaultType
    {
        private DataTreeNode dataTreeNode;
        /// <summary>
        /// These sets live on the instance and are cleared at the start of each Check call.
        /// </summary>
        readonly HashSet<string> keys = new HashSet<string>();
        readonly Dictionary<string, string> passNumbers = new Dictionary<string, string>();

        #region Constructor

        public Данные_о_налогоплательщиках(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            this.dataTreeNode = dataTreeNode;
            // Without clearing, keys from a previous report would make records of the next one
            // look duplicated.
            keys.Clear();
            passNumbers.Clear();
            var results = base.Check(dataTreeNode);
            CheckTaxPayerUniqueness(results);
            return results;
        }

        private void CheckTaxPayerUniqueness(List<CheckResult> results)
        {
            foreach(var personNode in dataTreeNode.SelectNodeList("Данные_о_налогоплательщике"))
            {
                var physicalPersonNode = personNode.GetSingleNode("ФизЛицо");
                var inn = physicalPersonNode.GetSingleNode("ИННФЛ").Value;
                var okato = physicalPersonNode.GetSingleNode("ОКАТО").Value;
                var name = physicalPersonNode.GetSingleNode("ФИО/Фамилия").Value + " " + physicalPersonNode.GetSingleNode("ФИО/Имя").Value + " " + physicalPersonNode.GetSingleNode("ФИО/Отчество").Value;
                var number = physicalPersonNode.GetSingleNode("УдЛичн/СерНом").Value;
                // The key depends on whether INN is filled, and GetErrorMessage mirrors that same
                // choice.
                if(!KeyIsUnique(GetKey(inn, okato, name, number)))
                    results.Add(new CheckResult(GetErrorMessage(inn, okato, name, number), ErrorLevel.Error));
                CheckPersonUniqueness(results, number, name, inn);
            }
        }

        private bool KeyIsUnique(string key)
        {
            // HashSet.Add returns false when the key is already present, so the second and each
            // later equal record report an error.
            return keys.Add(key);
        }

        private static string GetErrorMessage(string inn, string okato, string name, string number)
        {
            if(string.IsNullOrEmpty(inn))
                return "В отчете присутствуют данные с совпадающими ФИО (" + name + "), серией паспорта(" + number + ") и ОКАТО (" + okato + ")";
            return "В отчете присутствуют данные с совпадающими ИНН (" + inn + ") и ОКАТО (" + okato + ")";
        }

        private static string GetKey(string inn, string okato, string name, string passNumber)
        {
            // Without an INN, a record is identified by full name, passport and OKATO; with an
            // INN, by INN and OKATO only. For example, INN 77 with OKATO 45 gives the key 7745.
            if(string.IsNullOrEmpty(inn))
                return BuildKey(new[] {name, passNumber, okato});
            return BuildKey(new[] {inn, okato});
        }

        private static string BuildKey(string[] strings)
        {
            return string.Concat(strings);
        }

        private void CheckPersonUniqueness(List<CheckResult> results, string passNumber, string name, string inn)
        {
            if(string.IsNullOrEmpty(passNumber))
                return;
            // The first sighting of a passport records its description. A later record with the
            // same passport and a different description is reported, naming both. Records without
            // a passport are skipped.
            var value = GetValue(name, inn);
            if(!passNumbers.ContainsKey(passNumber))
            {
                passNumbers.Add(passNumber, value);
                return;
            }
            if(passNumbers[passNumber] == value)
                return;
            var message = "В отчете присутствуют данные по разным налогоплательщикам (" + value + " и " + passNumbers[passNumber] + ") с одинаковыми паспортными данными " + passNumber;
            results.Add(new CheckResult(message, ErrorLevel.Error));
        }

        private static string GetValue(string name, string inn)
        {
            // For example, name A B C without an INN gives "A B C, ИНН не указан", so an empty INN
            // and a filled INN for one passport count as different people.
            return name + ", ИНН " + (string.IsNullOrEmpty(inn) ? "не указан" : inn);
        }

        #endregion
    }
}
