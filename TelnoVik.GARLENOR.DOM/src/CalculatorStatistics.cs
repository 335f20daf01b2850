/*
 * Reads numeric report cells named by row and column from anywhere in the data tree, and exposes
 * them as a ValueMatrix for statistics forms. It also checks how a reporting-period number fits a
 * periodicity and reads a single requisite as an int. Cell names are built as П00000 + five-digit
 * row + two-digit column, so row 12, column 3 is П000000001203.
 */
using System;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
    public class CalculatorStatistics : Calculator
    {
        public ValueMatrix GetValue(string rows, string cols)
        {
            var row = new Range(rows);

            var col = new Range(cols);

            // Finds the highest column that has any node in the row range, so trailing empty
            // columns are dropped. The width never drops below column 1; with col.Begin above 1
            // and no nodes, colCount is held at zero.
            var maxHasValue = 1;
            for(var r = row.Begin; r <= row.End; r++)
                for(var c = col.End; c >= col.Begin; c--)
                    if(NodeExist(r, c) && c > maxHasValue)
                        maxHasValue = c;
            var colCount = Math.Max(0, maxHasValue - col.Begin + 1);

            // Every requested row is kept, but the columns end at the last one holding a node. For
            // columns 2–6 with the rightmost node in column 4, that leaves 3 columns, and missing
            // cells read as 0.
            var res = new decimal[row.Length, colCount];
            for(var i = 0; i < row.Length; i++)
                for(var j = 0; j < colCount; j++)
                    res[i, j] = GetValue(row.Begin + i, col.Begin + j);

            return new ValueMatrix(res);
        }

        /// <summary>
        /// Monthly always fits. Quarterly needs a multiple of 3 (3, 6, 9, 12), yearly needs exactly
        /// 12, and any other periodicity text returns false.
        /// </summary>
        public bool IsAppropriateReportingPeriod(int reportingPeriodNumber, string checkPeriod)
        {
            if(checkPeriod == "месячный")
                return true;
            if(checkPeriod == "квартальный")
                return reportingPeriodNumber % 3 == 0;
            if(checkPeriod == "годовой")
                return reportingPeriodNumber == 12;
            return false;
        }

        /// <summary>
        /// Searches the whole tree from the root for the first node with that name and returns its
        /// IntValue.
        /// </summary>
        public int GetRequisite(string requisiteCode)
        {
            return ContextTreeNode.DataTree.RootNode.GetSingleNode("//" + requisiteCode).IntValue;
        }

        private decimal GetValue(int row, int col)
        {
            return ContextTreeNode.DataTree.RootNode.GetSingleNode(string.Format("//П00000{0:00000}{1:00}", row, col)).Return(n => n.DecimalValue, 0m);
        }

        private bool NodeExist(int row, int col)
        {
            return ContextTreeNode.DataTree.RootNode.GetSingleNode(string.Format("//П00000{0:00000}{1:00}", row, col)) != null;
        }
    }
}
