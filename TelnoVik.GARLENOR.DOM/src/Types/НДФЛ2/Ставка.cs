/*
 * Cross-checks the tax totals of one rate section against values computed by
 * Ndfl2MainNodeCalculator and against the section's own children. Check stores the node in de and
 * builds a fresh calculator before running base.Check and four checks. Because of this, the
 * private properties and the subclasses Ставка2005 and ИнфЧаст, which reach these checks through
 * base.Check, see the current node. Ставка2005 adds a rule that a section with any non-zero total
 * must have a ПерНалБюдж record.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class Ставка : DefaultType
    {
        protected DataTreeNode de;
        private Ndfl2MainNodeCalculator calculator;
        private decimal СГДСумм { get { return GetDecimalValueIfExists(de, "СГДНалПер/СГДСумм"); } }
        private int НИОблСумм { get { return GetIntValueIfExists(de, "СГДНалПер/НИОблСумм"); } }
        private decimal ОблСумм { get { return GetDecimalValueIfExists(de, "СГДНалПер/ОблСумм"); } }

        #region Constructor

        public Ставка(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            de = dataTreeNode;
            // A new calculator per call keeps the computed totals tied to this node rather than to
            // a previous one.
            calculator = new Ndfl2MainNodeCalculator(dataTreeNode);
            var checkResults = base.Check(dataTreeNode);
            CheckСумДоход(checkResults);
            CheckОблСумм(checkResults);
            CheckНИОблСумм(checkResults);
            CheckНУОблСумм(checkResults);
            return checkResults;
        }

        private void CheckСумДоход(List<CheckResult> checkResults)
        {
            if(СГДСумм != calculator.СГДСумм)
                checkResults.Add(new CheckResult("Нарушено контрольное соотношение: \"Общая сумма дохода\" должна быть равна сумме доходов из раздела 3", ErrorLevel.Error));
            // Only one warning is added in total, however many СумДоход entries are zero.
            if(de.GetNodeList("Доходы/ДохВыч/СумДоход").Any(сумДоход => сумДоход.DecimalValue == 0))
                checkResults.Add(new CheckResult("СумДоход не должно иметь значения 0", ErrorLevel.Warning));
        }

        private void CheckОблСумм(List<CheckResult> checkResults)
        {
            // A mismatch here is only a warning, while a СГДСумм mismatch is an error.
            if(ОблСумм != calculator.ОблСумм)
                checkResults.Add(new CheckResult("Нарушено контрольное соотношение: \"Облагаемая сумма дохода\" должна быть равна \"Общая сумма дохода\" - \"Сумма предоставленных стандартных налоговых вычетов\" - \"Сумма предоставленных имущественных налоговых вычетов\" - общая сумма вычетов из раздела 3 (либо 0, если указанная сумма меньше нуля)", ErrorLevel.Warning));
        }

        private void CheckНИОблСумм(List<CheckResult> checkResults)
        {
            // The declared value is read through GetIntValueIfExists, so it is compared as a whole
            // number.
            if(НИОблСумм != calculator.НИОблСумм)
                checkResults.Add(new CheckResult("Нарушено контрольное соотношение: \"Сумма налога исчисленная\" должна быть равна \"Облагаемая сумма дохода\" * \"Ставка\" / 100", ErrorLevel.Warning));
        }

        private void CheckНУОблСумм(List<CheckResult> checkResults)
        {
            // All ПерНалБюдж entries are summed. For example, 500 and 300 give 800, which exceeds
            // a withheld amount of 700 and raises the warning.
            var СумПерНал = de.GetNodeList("ПерНалБюдж/СумПерНал").Sum(сумПерНал => сумПерНал.DecimalValue);
            if(СумПерНал > GetDecimalValueIfExists(de, "СГДНалПер/НУОблСумм"))
                checkResults.Add(new CheckResult("Сумма перечисленного налога не должна быть больше суммы удержанного налога", ErrorLevel.Warning));
        }

        protected static bool NodeIsSignificantlyNotEmpty(DataTreeNode taxNode)
        {
            // Returns true when at least one total under СГДНалПер is non-zero; a section with no
            // totals counts as empty.
            return taxNode.GetNodeList("СГДНалПер/*").Any(sumNode => sumNode.DecimalValue != 0);
        }

        #endregion
    }

    public class Ставка2005 : Ставка
    {
        #region Constructor

        public Ставка2005(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            var checkResults = base.Check(dataTreeNode);
            CheckПерНалБюдж(checkResults);
            return checkResults;
        }

        private void CheckПерНалБюдж(List<CheckResult> checkResults)
        {
            // Reads de, which Ставка.Check set during base.Check above.
            if(NodeIsSignificantlyNotEmpty(de) && de.GetNodeList("ПерНалБюдж").Count == 0)
                checkResults.Add(new CheckResult("Необходимо создать хотя бы одну запись о перечислении налога в бюджет (ПерНалБюдж)", ErrorLevel.Error));
        }

        #endregion
    }
}
