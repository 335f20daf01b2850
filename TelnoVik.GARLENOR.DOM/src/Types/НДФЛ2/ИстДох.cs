/*
 * Requires an income source node to hold exactly one of the direct XML children ЮЛ and ФЛ, checked
 * on the underlying XML element. Having both, or neither, yields a single error. Otherwise the
 * result wraps a CheckResult built without arguments, and base.Check is not called.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM.Types.НДФЛ2
{
    public class ИстДох : BaseType
    {
        #region Constructor

        public ИстДох(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
        {
        }

        #endregion

        #region IChecking Members

        public override List<CheckResult> Check(DataTreeNode dataTreeNode)
        {
            if (dataTreeNode.dataXmlElement.SelectSingleNode("child::ЮЛ") != null && dataTreeNode.dataXmlElement.SelectSingleNode("child::ФЛ") != null)
                return CheckResults(new CheckResult("\"Сведения об источнике выплаты дохода\"(ИстДох) не должен содержать \"Общие сведения об юридическом лице\"(ЮЛ) и \"Общие сведения о физическом лице\"(ФЛ) одновременно", ErrorLevel.Error));
            if (dataTreeNode.dataXmlElement.SelectSingleNode("child::ЮЛ") == null && dataTreeNode.dataXmlElement.SelectSingleNode("child::ФЛ") == null)
                return CheckResults(new CheckResult("\"Сведения об источнике выплаты дохода\"(ИстДох) должен содержать либо \"Общие сведения об юридическом лице\"(ЮЛ) либо \"Общие сведения о физическом лице\"(ФЛ)", ErrorLevel.Error));
            return CheckResults(new CheckResult());
        }

        #endregion
    }
}
