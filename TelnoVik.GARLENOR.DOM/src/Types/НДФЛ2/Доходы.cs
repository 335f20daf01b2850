/*
 * Checks each ДохВыч under an income node so that a deduction code and a deduction sum are either
 * both filled or both empty. It adds one error per ДохВыч for each direction that fails. The
 * result list is built here alone, without base.Check.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class Доходы : BaseType
    {
        public Доходы( SchemaTreeNode schemaTreeNode ) : base( schemaTreeNode )
        {
        }

        #region IChecking Members

        public override List<CheckResult> Check( DataTreeNode dataTreeNode )
        {
            var result = new List<CheckResult>();
            var vychetNodeList = dataTreeNode.GetNodeList( "child::ДохВыч" );

            foreach( var vychetNode in vychetNodeList )
            {
                var vichetKodNode = vychetNode.GetSingleNode( "child::КодВычет" );
                var vichetSumNode = vychetNode.GetSingleNode( "child::СумВычет" );

                var hasVichetKodNode = HasValue( vichetKodNode );
                var hasVichetSumNode = HasValue(vichetSumNode);

                if (hasVichetKodNode && !hasVichetSumNode)
                    result.Add(new CheckResult("При заполненном коде вычета необходимо заполнить сумму вычета", ErrorLevel.Error));
                if (!hasVichetKodNode & hasVichetSumNode)
                    result.Add(new CheckResult("При заполненной сумме вычета необходимо заполнить код вычета", ErrorLevel.Error));
            }

            return result;
        }

        /// <summary>
        /// A missing node counts the same as an empty value, so a ДохВыч with a filled КодВычет and
        /// no СумВычет node fails the first check.
        /// </summary>
        private static bool HasValue(DataTreeNode node)
        {
            return node != null && !String.IsNullOrEmpty(node.Value);
        }

        #endregion
    }
}
