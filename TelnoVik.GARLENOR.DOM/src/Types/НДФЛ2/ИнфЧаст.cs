/*
 * Extends the Ставка checks with rules tied to taxpayer status and rate. Check stores the node,
 * which the Статус, Ставка and ДохВыч properties read on every access, then runs Ставка's checks
 * through base.Check. It then adds three rules: status 2 requires rate 30, status 1 forbids two
 * ДохВыч with the same КодДоход and НомМес, and СтандИмущВычет may appear only with rate 13.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class ИнфЧаст : Ставка
    {
        private DataTreeNode dataTreeNode;
        private string Статус { get { return GetValueIfExists(dataTreeNode, "ФизЛицо/Статус"); } }
        private int Ставка { get { return GetIntValueIfExists(dataTreeNode, "Доходы/Ставка"); } }
        private IEnumerable<DataTreeNode> ДохВыч { get { return dataTreeNode.SelectNodeList("Доходы/ДохВыч"); } }

        #region Constructor

        public ИнфЧаст(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            this.dataTreeNode = dataTreeNode;
            var checkResults = base.Check(dataTreeNode);
            CheckНерезидент(checkResults);
            CheckРезидент(checkResults);
            CheckСтавка(checkResults);
            return checkResults;
        }

        private void CheckНерезидент(List<CheckResult> checkResults)
        {
            if(Статус == "2" && Ставка != 30)
                checkResults.Add(new CheckResult("Для нерезидентов все виды доходов должны облагаться по ставке 30%", ErrorLevel.Error));
        }

        private void CheckРезидент(List<CheckResult> checkResults)
        {
            if(Статус == "1")
            {
                // Keys are collected per call, so duplicates are looked for only within this one
                // record's Доходы.
                var keys = new global::System.Collections.Specialized.StringCollection();
                foreach(var доходВычет in ДохВыч)
                {
                    string key;
                    try
                    {
                        // The key joins code and month with #, so code 2000 and month 01 give
                        // 2000#01. A record lacking either child throws here and is skipped by the
                        // catch.
                        key = доходВычет.GetSingleNode("КодДоход").Value + "#" + доходВычет.GetSingleNode("НомМес").Value;
                    }
                    catch(NullReferenceException)
                    {
                        continue;
                    }
                    // Each repeat after the first reports separately, so three records with one
                    // pair give two errors.
                    if(keys.Contains(key))
                        checkResults.Add(new CheckResult("Для резидента узел данных \"Доходы\" (\"Сведения об облагаемых доходах\") не может содержать два и более узла \"ДохВыч\"(\"Доходы и вычеты\") с одинаковой парой значений \"НомМес\"(\"Месяц\") и \"КодДоход\"(\"Код дохода\"). В случае получения дохода одного и того же вида, значения полученных сумм складываются (значения: Месяц: " + доходВычет.GetSingleNode("НомМес").Value + ", Код дохода: " + доходВычет.GetSingleNode("КодДоход").Value + ")", ErrorLevel.Error));
                    else
                        keys.Add(key);
                }
            }
        }

        private void CheckСтавка(List<CheckResult> checkResults)
        {
            if(Ставка == 13 || dataTreeNode.GetSingleNode("СтандИмущВычет") == null)
                return;
            checkResults.Add(new CheckResult("Раздел \"СтандИмущВычет\" (\"Стандартные и имущественные налоговые вычеты\") формируется только для справок, содержащих доходы, облагаемые по ставке 13%", ErrorLevel.Error));
        }

        #endregion
    }
}
