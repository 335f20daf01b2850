/*
 * Writes lexeme:value lines recursively over all nodes except those named Показатели, which get
 * their own step. For such a node, SpirtFormReport.EmptyReport chooses between the normal data
 * walk and one that writes every saveable lexeme with an empty value.
 */
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
    public class SpirtFormsSaver : Saver
    {
        protected override Step CreateWalk()
        {
            return new RecursiveStep ("*[name() != 'Показатели']", OnEnterDataNode, OnLeaveDataNode)
                       .AddChildStep(new Step("*[name() = 'Показатели']", OnEnterПоказателиNode, OnLeaveDataNode));
        }

        protected override string FormatString(string lexeme, string value)
        {
            return lexeme + ":" + value;
        }

        private void OnEnterEmptyDataNode(DataTreeNode dataTreeNode)
        {
            var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
            // Unlike the base OnEnterDataNode, this takes lexeme attributes as they are, with no
            // GetSavingLexeme or saving_lexeme formula applied.
            var lexems =
                schemaTreeNode.GetNodeList("io").Where(Saver.NeedSave).
                    Select(ioNode => ioNode.GetAttribute("lexeme")).Where(
                        lexeme => !string.IsNullOrEmpty(lexeme) && AllowNode(dataTreeNode));

            foreach (var lexeme in lexems)
                fileStreamWriter.WriteLine(FormatString(lexeme, ""));
        }

        private void OnEnterПоказателиNode (DataTreeNode показатели)
        {
            if (SpirtFormReport.EmptyReport(показатели))
                new RecursiveStep ("*", OnEnterEmptyDataNode, OnLeaveDataNode).Do(показатели);
            else
                new RecursiveStep ("*", OnEnterDataNode, OnLeaveDataNode).Do(показатели);
        }
    }
}
