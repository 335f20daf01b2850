/*
 * Adds one rule to the default check of a taxpayer node: when the ИННФЛ child is empty or missing,
 * an УдЛичн child must be present.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    /// <summary>
    /// Taxpayer without an ИНН must be identified by an identity document.
    /// </summary>
    public class ФизЛицо : DefaultType
    {
        public ФизЛицо(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            // For this class, base.Check returns a new list holding one empty CheckResult. The
            // error is appended after it rather than replacing it.
            var checkResults = base.Check(dataTreeNode);
            // Only the presence of УдЛичн is tested; its contents are not looked at.
            if (GetValueIfExists(dataTreeNode, "ИННФЛ") == string.Empty && dataTreeNode.GetSingleNode("УдЛичн") == null)
                checkResults.Add(new CheckResult("При отсутствии ИНН физического лица должны быть указаны сведения о документе, удостоверяющем личность (УдЛичн)", ErrorLevel.Error));
            return checkResults;
        }
    }
}
