/*
 * Writes a report as lexeme)value= lines, preceded by a service header built from the period
 * dates, batch number and code-part flag, and by a sender line. Nodes are filtered more strictly
 * than in the base: a node is written only if the base allows it and some leaf under it, or the
 * node itself, is non-empty, where numeric leaves count as empty at zero. Multiple-occurrence
 * nodes get a counter folded into the end of their lexeme, kept in two fields that persist across
 * calls on the same instance.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Text;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class SaverStatistics74 : Saver
    {
        protected override Step CreateWalk()
        {
            return new Step(".", null, null)
                .AddChildStep(new Step("Служебная_часть", OnEnterServicePart, null))
                .AddChildStep(new Step("Информационная_часть", OnEnterDataNode, OnLeaveDataNode)
                                  .AddChildStep(new Step("Сведения_об_отправителе", OnEnterSenderInfo, null))
                                  .AddChildStep(new Step("Содержание_отчета", null, null)
                                                    .AddChildStep(CreateDataWalk())));
        }

        protected override bool AllowNode(DataTreeNode dataTreeNode)
        {
            var allow = base.AllowNode(dataTreeNode);
            if (!allow)
                return false;

            var dataTypesBase = dataTreeNode.DataTree.TypesBase;
            // Leaves are nodes without element children, the node itself included when it has
            // none; the first non-empty leaf allows the node, and none gives false.
            var leafNodes = dataTreeNode.GetNodeList("descendant-or-self::*[not(child::*)]");
            foreach (var node in leafNodes)
            {
                NotEmptyDelegate notEmptyMethod = NotEmptyString;
                var type = node.CorrespondingSchemaTreeNode.GetAttribute("type");
                // Compares the exact runtime type, so only a NumberType instance itself switches
                // to the zero check.
                if ("" != type && dataTypesBase.GetType(type).GetType().Equals(typeof(NumberType)))
                    notEmptyMethod = NotEmptyDecimal;

                if (notEmptyMethod(node))
                    return true;
            }

            return false;
        }

        protected override string FormatString(string lexeme, string value)
        {
            return lexeme + ")" +  value + "=";
        }

        protected override string GetSavingLexeme(string lexeme, bool multiple)
        {
            if (!multiple)
                return lexeme;

            //Т.к. каждая схема хранит по 1 ключу для множественных элементов, элементы множества 
            //дополнительно помечались лексемами, вычисляемые на лету.
            //По-этому шьем дополнительную лексему-счетчик, который приклеивается к основной лексеме
            // 1) Если лексема такая же, то увеличваем счетчик. 2) если лексема другая, - обнуляем счетчик
            if (lastMultipleLexemeName == lexeme)
            {
                lastMultipleLexemeNumber++;
            }
            else
            {
                lastMultipleLexemeNumber = 1;
                lastMultipleLexemeName = lexeme;
            }

            // The counter's tens are added to the lexeme's last character and its units appended,
            // e.g. lexeme K0 gives K01 for counter 1, K02 for 2, K10 for 10 and K12 for 12.
            string lexemePrefix = lexeme.Substring(0, lexeme.Length - 1);
            char lexemeSecondLast = (char)(lexeme[lexeme.Length - 1] + lastMultipleLexemeNumber/10);
            string lexemeLast = (lastMultipleLexemeNumber%10).ToString();
            return lexemePrefix + lexemeSecondLast + lexemeLast;
        }

        private string lastMultipleLexemeName = "";
        private int lastMultipleLexemeNumber = 1;
        private delegate bool NotEmptyDelegate(DataTreeNode dataTreeNode);

        private void OnEnterSenderInfo(DataTreeNode dataTreeNode)
        {
            // Writes the sender node's own value between "((" and "=".
            fileStreamWriter.WriteLine("(({0}=", dataTreeNode.Value);
        }

        private void OnEnterServicePart(DataTreeNode dataTreeNode)
        {
            var line = new StringBuilder();
            // Dates come as dd.MM.yyyy and are written as yyyyMMdd, and the batch number is padded
            // to four digits, e.g. 01.01.2020, 31.03.2020 and 5 give 20200101202003310005 before
            // the fixed "(())),= " and the flag.
            line.Append(FormatDate(dataTreeNode.GetSingleNode("Дата_начала_отчетного_периода").Value));
            line.Append(FormatDate(dataTreeNode.GetSingleNode("Дата_конца_отчетного_периода").Value));
            line.Append(FormatBatchNumber(dataTreeNode.GetSingleNode("Номер_пачки").Value));
            line.Append("(())),= ");
            line.Append(dataTreeNode.GetSingleNode("Признак_наличия_кодовой_части_отчета").Value);
            fileStreamWriter.WriteLine(line);
            fileStreamWriter.WriteLine(dataTreeNode.GetSingleNode("Количество_отчетов_в_файле").Value + "       ");
        }

        private string FormatDate(string date)
        {
            return DateTime.ParseExact(date, "dd.MM.yyyy", DateTimeFormatInfo.InvariantInfo).ToString("yyyyMMdd");
        }

        private string FormatBatchNumber(string batchNumber)
        {
            return int.Parse(batchNumber).ToString("0000");
        }

        private bool NotEmptyString(DataTreeNode dataTreeNode)
        {
            return "" != dataTreeNode.Value;
        }

        private bool NotEmptyDecimal(DataTreeNode dataTreeNode)
        {
            // The unboxing cast requires TypedValue to be a decimal for every numeric leaf.
            return (decimal) dataTreeNode.TypedValue != decimal.Zero;
        }
    }
}
