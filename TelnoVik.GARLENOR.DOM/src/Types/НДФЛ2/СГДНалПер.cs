/*
 * Computes a tax balance from six direct child amounts of one node and compares it with the
 * recorded taxpayer debt (ДолгНП) and overwithheld sum (ДолгНА), appending warnings to the base
 * class's results. Check stores the node in a field first, because the private reader takes only a
 * path and reads from that field. Each amount is read as an integer, and a missing child counts as
 * 0. Exactly one of the three sign branches runs, and each can add up to two warnings.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    /// <summary>
    /// Checks that the tax debt and the overwithheld sum follow from the tax totals.
    /// </summary>
    public class СГДНалПер : DefaultType
    {
        /// <summary>
        /// Set at the start of every Check call and kept afterwards; GetIntValueIfExists reads only
        /// from this node, so it must be assigned before any amount is read.
        /// </summary>
        DataTreeNode dataTreeNode;

        #region Constructor

        public СГДНалПер(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            this.dataTreeNode = dataTreeNode;
            // Base checks run first, and the balance warnings are appended to the list they
            // return.
            var checkResults = base.Check(dataTreeNode);
            var НИОблСумм = GetIntValueIfExists("НИОблСумм");
            var НУОблСумм = GetIntValueIfExists("НУОблСумм");
            var ВозврИФНСПЛ = GetIntValueIfExists("ВозврИФНСПЛ");
            var ЗачСуммПЛ = GetIntValueIfExists("ЗачСуммПЛ");
            var УдСуммПЛ = GetIntValueIfExists("УдСуммПЛ");
            var ВзыскИФНС = GetIntValueIfExists("ВзыскИФНС");
            // Example: computed 1000, withheld 800, others 0 give 200, which must equal ДолгНП
            // with ДолгНА at 0; at -200 ДолгНА must be 200.
            var разница = НИОблСумм - НУОблСумм - ВозврИФНСПЛ - ЗачСуммПЛ + УдСуммПЛ - ВзыскИФНС;
            // With a difference of 200 and ДолгНП recorded as 150, one warning is added here.
            if(разница > 0)
            {
                if(разница != GetIntValueIfExists("ДолгНП"))
                    checkResults.Add(new CheckResult("\"Задолженность по налогу за налогоплательщиком\" = \"Сумма налога исчисленная\" - \"Сумма налога удержанная\" - \"Сумма возврата налогов по перерасчету с доходов прошлых лет\" - \"Сумма, зачтенная при уплате налога по перерасчету сдоходов прошлых лет\" + \"Сумма, удержанная при уплате налога по перерасчету с доходов прошлых лет\" - \"Сумма налога, переданная на взыскание в налоговый орган\"", ErrorLevel.Warning));
                // This is checked independently of the previous comparison, so one record can get
                // both warnings.
                if(GetIntValueIfExists("ДолгНА") != 0)
                    checkResults.Add(new CheckResult("\"Суммы, излишне удержанной налоговым агентом\" не должно быть при наличии \"Задолженности по налогу за налогоплательщиком\"", ErrorLevel.Warning));
            }
            // A negative difference is compared as its absolute value with the overwithheld sum.
            if(разница < 0)
            {
                if(-разница != GetIntValueIfExists("ДолгНА"))
                    checkResults.Add(new CheckResult("\"Сумма, излишне удержанная налоговым агентом\" = \"Сумма налога исчисленная\" - \"Сумма налога удержанная\" - \"Сумма возврата налогов по перерасчету с доходов прошлых лет\" - \"Сумма, зачтенная при уплате налога по перерасчету сдоходов прошлых лет\" + \"Сумма, удержанная при уплате налога по перерасчету с доходов прошлых лет\" - \"Сумма налога, переданная на взыскание в налоговый орган\"", ErrorLevel.Warning));
                if(GetIntValueIfExists("ДолгНП") != 0)
                    checkResults.Add(new CheckResult("\"Задолженности по налогу за налогоплательщиком\" не должно быть при наличии \"Суммы, излишне удержанной налоговым агентом\"", ErrorLevel.Warning));
            }
            // With no difference both the debt and the overwithheld sum must be 0.
            if(разница == 0)
            {
                if(GetIntValueIfExists("ДолгНП") != 0)
                    checkResults.Add(new CheckResult("\"Задолженность по налогу за налогоплательщиком\" должна быть равна \"0\" при отсутствии \"Задолженность по налогу\"", ErrorLevel.Warning));
                if(GetIntValueIfExists("ДолгНА") != 0)
                    checkResults.Add(new CheckResult("\"Сумма, излишне удержанная налоговым агентом\" должна быть равна \"0\" при отсутствии \"Задолженность по налогу\"", ErrorLevel.Warning));
            }
            // Returns the base list with zero to two balance warnings appended; every check in
            // this method adds only warnings, never errors.
            return checkResults;
        }

        /// <summary>
        /// A missing node reads as 0, so absent fields take part in the sums as zeros.
        /// </summary>
        private int GetIntValueIfExists(string shortXPath)
        {
            try
            {
                // The child:: axis limits the lookup to direct children, so a matching node deeper
                // in the tree is not found and reads as 0. When GetSingleNode returns null,
                // reading IntValue throws the NullReferenceException caught below.
                return dataTreeNode.GetSingleNode("child::" + shortXPath).IntValue;
            }
            catch(global::System.NullReferenceException)
            {
                return 0;
            }
        }

        #endregion
    }
}
