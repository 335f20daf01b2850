/*
 * Recomputes derived sums in a DataTreeNode tree and writes them back, recording the XPath of
 * every node whose value actually changed. RecalculateDescendants runs the steps in a fixed order
 * because each step reads what the previous one wrote. ОблСумм reads the freshly written
 * СГДНалПер/СГДСумм. НИОблСумм reads СГДНалПер/ОблСумм when Ставка is 13. Долг reads the written
 * НИОблСумм.
 */
namespace TelnoVik.GARLENOR.DOM
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	using TelnoVik.GARLENOR.DOM.Helpers;

	public class Ndfl2MainNodeCalculator
	{
		public Ndfl2MainNodeCalculator(DataTreeNode rootNode)
		{
			this.rootNode = rootNode;
		}

		public decimal ОблСумм
		{
			get
			{
				var СГДСумм = GetDecimalValue("СГДНалПер/СГДСумм");
				var СумСтНалВыч = GetDecimalValue("СтандИмущВычет/СумСтНалВыч");
				var СумИмуВыч = GetDecimalValue("СтандИмущВычет/СумИмуВыч");
				// With income 100000, СумСтНалВыч 1400, СумИмуВыч 0 and row deductions 2000, the
				// result is 96600. A negative difference is clamped to 0.
				return PositiveOrZero(СГДСумм - СумСтНалВыч - СумИмуВыч - СуммаВычетов);
			}
		}

		public int НИОблСумм
		{
			get
			{
				// At rate 13 the tax is taken from the total ОблСумм node: 96600 × 0.13 gives
				// 12558. Other rates are computed per ДохВыч row instead.
				if(GetIntValue("Доходы/Ставка") == 13)
				{
					var ОблСумм = GetDecimalValue("СГДНалПер/ОблСумм");
					var Ставка = GetDecimalValue("Доходы/Ставка")/100M;
					return ToInt(ОблСумм*Ставка);
				}
				var ставка = GetDecimalValue("Доходы/Ставка")/100M;
				// Each row is rounded separately before summing. A row whose deduction exceeds its
				// income contributes a negative amount, and only the total is clamped.
				var расчСумма = rootNode
					.GetNodeList("Доходы/ДохВыч")
					.Sum(дохВыч => ToInt((GetDecimalValue(дохВыч, "СумДоход") - GetDecimalValue(дохВыч, "СумВычет")) * ставка));
				return PositiveOrZero(расчСумма);
			}
		}

		public decimal СГДСумм
		{
			get
			{
				var расчетСуммам = (from доход in rootNode.GetNodeList("Доходы/ДохВыч/СумДоход") select доход.DecimalValue).ToArray();
				return расчетСуммам.Sum();
			}
		}

		private decimal СуммаВычетов
		{
			get
			{
				var расчетСуммам = (from  вычет in rootNode.GetNodeList("Доходы/ДохВыч") select  GetDecimalValue(вычет, "СумВычет")).ToArray();
				return расчетСуммам.Sum();
			}
		}

		public string[] RecalculateDescendants()
		{
			RecalculateСГДСумм();
			RecalculateОблСумм();
			RecalculateНИОблСумм();
			RecalculateДолг();
			return recalculated.ToArray();
		}

		private void RecalculateСГДСумм()
		{
			SetDecimalValue("СГДНалПер/СГДСумм", СГДСумм);
		}

		private void RecalculateОблСумм()
		{
			SetDecimalValue("СГДНалПер/ОблСумм", ОблСумм);
		}

		private void RecalculateНИОблСумм()
		{
			SetDecimalValue("СГДНалПер/НИОблСумм", НИОблСумм);
		}

		private void RecalculateДолг()
		{
			var сгдНалПер = rootNode.GetSingleNode("СГДНалПер");
			var НИОблСумм = GetIntValue(сгдНалПер, "НИОблСумм");
			var НУОблСумм = GetIntValue(сгдНалПер, "НУОблСумм");
			var ВозврИФНСПЛ = GetIntValue(сгдНалПер, "ВозврИФНСПЛ");
			var ЗачСуммПЛ = GetIntValue(сгдНалПер, "ЗачСуммПЛ");
			var УдСуммПЛ = GetIntValue(сгдНалПер, "УдСуммПЛ");
			var ВзыскИФНС = GetIntValue(сгдНалПер, "ВзыскИФНС");
			// The sign of Долг decides which of ДолгНП or ДолгНА gets the amount. The other node
			// is emptied, and both are emptied at zero.
			var Долг = НИОблСумм - НУОблСумм - ВозврИФНСПЛ - ЗачСуммПЛ + УдСуммПЛ - ВзыскИФНС;
			var долгНП = rootNode.GetSingleNode("СГДНалПер/ДолгНП");
			var долгНА = rootNode.GetSingleNode("СГДНалПер/ДолгНА");
			if(Долг > 0)
			{
				SetDecimalValue(долгНП, Долг);
				SetEmptyValue(долгНА);
			}
			else if(Долг < 0)
			{
				SetDecimalValue(долгНА, -Долг);
				SetEmptyValue(долгНП);
			}
			else
			{
				SetEmptyValue(долгНА);
				SetEmptyValue(долгНП);
			}
		}

		private static int ToInt(decimal value)
		{
			// Math.Round defaults to rounding half to even, so the small offset makes halves round
			// up: 2.5 becomes 3, not 2.
			return (int)Math.Round(value + 0.00001M);
		}

		private static string ToString(decimal value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private void SetDecimalValue(DataTreeNode treeNode, decimal value)
		{
			// An unchanged numeric value is neither rewritten nor reported, so the returned list
			// holds only real changes.
			if(treeNode.DecimalValue == value)
				return;
			treeNode.Value = ToString(value);
			recalculated.Add(treeNode.XPath);
		}

		private void SetDecimalValue(string nodeXPath, decimal value)
		{
			SetDecimalValue(rootNode.GetSingleNode(nodeXPath), value);
		}

		private void SetEmptyValue(DataTreeNode treeNode)
		{
			// Likewise skips nodes that are already empty.
			if(treeNode.Value == string.Empty)
				return;
			treeNode.Value = string.Empty;
			recalculated.Add(treeNode.XPath);
		}

		private decimal GetDecimalValue(string xPath)
		{
			return GetDecimalValue(rootNode, xPath);
		}

		private static decimal GetDecimalValue(DataTreeNode treeNode, string xPath)
		{
			// 0.00M is the fallback given to Return, so a node that yields no value counts as zero
			// in the sums.
			return treeNode.GetSingleNode(xPath).Return(node => node.DecimalValue, 0.00M);
		}

		private static int GetIntValue(DataTreeNode treeNode, string xPath)
		{
			return treeNode.GetSingleNode(xPath).Return(node => node.IntValue, 0);
		}

		private int GetIntValue(string xPath)
		{
			return GetIntValue(rootNode, xPath);
		}
		private static decimal PositiveOrZero(decimal value)
		{
			return value > 0 ? value : 0;
		}

		private static int PositiveOrZero(int value)
		{
			return value > 0 ? value : 0;
		}
		private readonly DataTreeNode rootNode;
		/// <summary>
		/// XPaths in write order. The list is never cleared, so repeated RecalculateDescendants
		/// calls also return earlier entries.
		/// </summary>
		private readonly List<string> recalculated = new List<string>();
	}
}
