/*
 * Checks the standard and property deduction totals against the ПравоВыч entries listed beneath
 * them. Check stores the node for the properties, runs base.Check, and sums each ПравоВыч amount
 * by the first digit of its code. It then reports declared totals that exceed those sums and, when
 * property deductions exist, any missing notice fields.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class СтандИмущВычет : DefaultType
    {
        private DataTreeNode dataTreeNode;
        private decimal СумИмуВыч { get { return GetDecimalValueIfExists(dataTreeNode, "СумИмуВыч"); } }
        private decimal СумСтНалВыч { get { return GetDecimalValueIfExists(dataTreeNode, "СумСтНалВыч"); } }
        private List<DataTreeNode> ПравоВыч { get { return dataTreeNode.SelectNodeList("ПравоВыч"); } }

        #region Constructor

        public СтандИмущВычет(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region Check

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            this.dataTreeNode = dataTreeNode;
            var checkResults = base.Check(dataTreeNode);
            decimal суммСтндВычет;
            decimal суммИмущВычет;
            суммСтндВычет = 0;
            суммИмущВычет = 0;
            foreach(var правоВычет in ПравоВыч)
            {
                var кодВычет = GetValueIfExists(правоВычет, "КодВыч");
                var суммВычет = GetDecimalValueIfExists(правоВычет, "СумВычет");
                // Codes that are not exactly three characters long are ignored. A first digit of 1
                // counts as standard, 3 as property, and any other digit as neither.
                if(кодВычет.Length != 3)
                    continue;
                if(кодВычет.Substring(0, 1) == "1")
                    суммСтндВычет = суммСтндВычет + суммВычет;
                if(кодВычет.Substring(0, 1) == "3")
                    суммИмущВычет = суммИмущВычет + суммВычет;
            }
            // Only an excess is an error. For example, codes 103 with 400 and 104 with 500 give
            // 900, so a declared 1000 fails while 900 or less passes.
            if(СумСтНалВыч > суммСтндВычет)
                checkResults.Add(new CheckResult("Общая сумма предоставленных стандартных налоговых вычетов не должна превышать суммы стандартных налоговых вычетов, указанных в разделе 4", ErrorLevel.Error));
            if(СумИмуВыч > суммИмущВычет)
                checkResults.Add(new CheckResult("Общая сумма предоставленных имущественных налоговых вычетов не должна превышать суммы имущественных налоговых вычетов, указанных в разделе 4", ErrorLevel.Error));
            // The notice number, date and issuing office are required only once some property
            // deduction sum is non-zero, and each empty field adds its own error.
            if(суммИмущВычет != 0)
            {
                if(GetValueIfExists(dataTreeNode, "НомерУвед") == string.Empty)
                    checkResults.Add(new CheckResult("Поле 'Номер уведомления, подтверждающего право на имущественный налоговый вычет' должно быть заполнено", ErrorLevel.Error));
                if(GetValueIfExists(dataTreeNode, "ДатаУвед") == string.Empty)
                    checkResults.Add(new CheckResult("Поле 'Дата выдачи уведомления' должно быть заполнено", ErrorLevel.Error));
                if(GetValueIfExists(dataTreeNode, "ИФНС") == string.Empty)
                    checkResults.Add(new CheckResult("Поле 'Код налогового органа, выдавшего уведомление' должно быть заполнено", ErrorLevel.Error));
            }
            return checkResults;
        }

        #endregion
    }
}
