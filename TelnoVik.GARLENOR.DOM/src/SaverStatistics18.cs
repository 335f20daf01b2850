/*
 * Writes a report as semicolon-separated lines: a header line on entering the sender part, then
 * one line per data entry carrying the current section number and OKPO requisite. The walk visits
 * the service part first, which sets batchNumber and resets sectionNumber, then the sender part,
 * then the report content. FormatString and the header rely on the fields those earlier steps set.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.DOM
{
    public class SaverStatistics18 : Saver
    {
        private string requisiteOKPO;
        private string batchNumber;
        private int sectionNumber;
        protected override Step CreateWalk()
        {
            return new Step(".", null, null)
                .AddChildStep(new Step("Служебная_часть", OnEnterServicePart, null))
                .AddChildStep(new Step("Информационная_часть", null, null)
                    .AddChildStep(new Step("Сведения_об_отправителе", OnEnterSenderInfo, null))
                    .AddChildStep(new Step("Содержание_отчета", null, null)
                        .AddChildStep(CreateDataWalk())));
        }

        protected override string FormatString(string lexeme, string value)
        {
            // E.g. section 2, OKPO 12345678, lexeme 0101 and value 1,5 give 2;12345678;;0101;1;5.
            value = value.Replace(',', ';');
            return sectionNumber + ";" + requisiteOKPO + ";;" + lexeme + ";" + value;
        }

        private void OnEnterServicePart(DataTreeNode dataTreeNode)
        {
            // TypedValue must be a decimal here; 7 becomes 007.
            batchNumber = ((decimal)dataTreeNode.GetSingleNode("Номер_пачки").TypedValue).ToString("000");
            sectionNumber = 0;
        }

        private void OnEnterSenderInfo(DataTreeNode dataTreeNode)
        {
            requisiteOKPO = dataTreeNode.GetSingleNode("ОКПО").Value;
            // The header puts the section number (still 0) first, OKPO in field 4 and the batch
            // number in field 14.
            fileStreamWriter.WriteLine("{0};;;{1};;;;;;;;;;{2}", sectionNumber, requisiteOKPO, batchNumber);
        }

        protected override void OnEnterDataNode(DataTreeNode dataTreeNode)
        {
            var nodeName = dataTreeNode.Name;
            // A node named like Раздел_3, in any case, sets the section number to 3 for its own
            // lines and all later ones until the next such node.
            var regex = new Regex(@"Раздел_(\d+)", RegexOptions.IgnoreCase);
            Match match = regex.Match(nodeName);
            if (match.Success)
                sectionNumber = int.Parse(match.Groups[1].Value);
            base.OnEnterDataNode(dataTreeNode);
        }
    }
}
