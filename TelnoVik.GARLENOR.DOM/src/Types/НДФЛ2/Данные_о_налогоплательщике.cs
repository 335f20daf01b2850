/*
 * Adds to the base checks an error when a taxpayer record has no non-zero value in any СГДНалПер
 * total of its child sections.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class Данные_о_налогоплательщике : DefaultType
    {
        public Данные_о_налогоплательщике(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #region Check

        public override List<CheckResult> Check(DataTreeNode nextDataTreeNode)
        {
            dataTreeNode = nextDataTreeNode;
            var checkResults = base.Check(nextDataTreeNode);
            CheckEmptyRecord(checkResults);
            return checkResults;
        }

        private void CheckEmptyRecord(List<CheckResult> checkResults)
        {
            // Any is false for an empty match list, so a record with no such totals at all also
            // gets the error.
            if(dataTreeNode.GetNodeList("./*/СГДНалПер/*").Any(node => node.DecimalValue != 0))
                return;
            checkResults.Add(new CheckResult("Ни один раздел Общие суммы не заполнен", ErrorLevel.Error));
        }

        #endregion

        private DataTreeNode dataTreeNode;
    }
}
