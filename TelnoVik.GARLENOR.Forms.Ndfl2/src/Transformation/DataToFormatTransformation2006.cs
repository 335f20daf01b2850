/*
 * Builds a destination tree with one Справка for each qualifying rate node of each
 * Данные_о_налогоплательщике, splitting the source into ИстДох, ПолучДох and СвДохСтав. Copies
 * pass through CopyData and CreateAndCopy, which rename any name listed in renamings, so later
 * lookups must use the renamed names such as АдрИНО and АдрМЖРФ. Transform sets corporatePerson
 * before any builder reads it. Pruning of empty optional leaves and НомСпр numbering happen only
 * after every Справка exists.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public class DataToFormatTransformation2006 : DataToFormatTransformation
	{
		public override DataTree Transform(DataTree sourceDataTree, Schema destinationSchema, bool nextCorporatePerson)
		{
			corporatePerson = nextCorporatePerson;
			var destinationDataTree = CreateEmptyDataTree(destinationSchema, sourceDataTree.Settings);
			CopyPersonalData(sourceDataTree, destinationDataTree);
			return destinationDataTree;
		}

		private void CopyPersonalData(DataTree sourceDataTree, DataTree destinationDataTree)
		{
			foreach (var personalNode in sourceDataTree.RootNode.GetNodeList("Данные_о_налогоплательщике"))
				CopyPersonalData(personalNode, destinationDataTree.RootNode);
			RemoveEmptyOptionalNodes(destinationDataTree.RootNode);
			Set_НомСпр(destinationDataTree.RootNode);
		}

		private void CopyPersonalData(DataTreeNode sНалогоплательщик, DataTreeNode dНДФЛ2)
		{
			// Each qualifying rate among these five gets its own Справка with fresh copies of the
			// taxpayer's ИстДох and ПолучДох.
			foreach (var taxNode in sНалогоплательщик.GetNodeList("Ставка9 | Ставка13 | Ставка15 | Ставка35 | Ставка30").Where(TaxNodeIsSignificantlyNotEmpty))
			{
				var спр = dНДФЛ2.CreateChildNode("Справка");
				спр.CreateSubtree("ОбщСвИЧ");
				FillSubtree_ИстДох(sНалогоплательщик, спр);
				FillSubtree_ПолучДох(sНалогоплательщик.GetSingleNode("ФизЛицо"), спр);
				FillSubtree_СвДохСтав(taxNode, спр);
			}
		}

		private void FillSubtree_ИстДох(DataTreeNode sНалогоплательщик, DataTreeNode dСправка)
		{
			CreateSubtree_ИстДох(dСправка);
			// ОКАТО is found with a descendant step because it sits under whichever of СвНАЮЛ or
			// СвНАФЛ CreateSubtree_ИстДох built.
			dСправка.GetSingleNode("ИстДох//ОКАТО").Value = sНалогоплательщик.GetSingleNode("ФизЛицо/ОКАТО").Value;
		}

		private void FillSubtree_ПолучДох(DataTreeNode sФизЛицо, DataTreeNode dСправка)
		{
			var получДох = dСправка.CreateChildNode("ПолучДох");
			CreateAndCopy(sФизЛицо.GetSingleNode("ИННФЛ"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("ФИО"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("Статус"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("ДатаРожд"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("Гражданство"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("УдЛичн"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("АдрРФ"), получДох);
			CreateAndCopy(sФизЛицо.GetSingleNode("АдрИно"), получДох);
			// These look up the renamed names, so they must run after CreateAndCopy has placed
			// АдрИно and АдрРФ as АдрИНО and АдрМЖРФ.
			RemoveNodesIfEmpty_АдрИно(dСправка);
			RemoveNodesIfEmpty_АдрМЖРФ(dСправка);
		}

		private void FillSubtree_СвДохСтав(DataTreeNode sСтавкаХ, DataTreeNode dСправка)
		{
			var свДохСтав = dСправка.CreateChildNode("СвДохСтав");
			CopyData(sСтавкаХ.GetSingleNode("Доходы/Ставка"), свДохСтав.CreateChildNode("Ставка"));
			foreach (var дохВычет in sСтавкаХ.GetNodeList("Доходы/ДохВыч"))
				CopyData(дохВычет, свДохСтав.CreateChildNode("ДохВыч"));
			// СтандВыч is created only when СумСтНалВыч exists and is nonzero. It receives the
			// ПравоВыч entries whose КодВыч value is in 101..113, plus СумСтНалВыч. A ПравоВыч
			// with code 105 lands here, while one with 201 goes to ИмущВыч.
			if (sСтавкаХ.GetSingleNode("СтандИмущВычет/СумСтНалВыч") != null
				&& sСтавкаХ.GetSingleNode("СтандИмущВычет/СумСтНалВыч").DecimalValue != 0)
			{
				var стандВыч = свДохСтав.CreateChildNode("СтандВыч");
				foreach (var узел in sСтавкаХ.GetNodeList("СтандИмущВычет/ПравоВыч[(КодВыч/@value >= 101) and (КодВыч/@value <= 113)] | СтандИмущВычет/СумСтНалВыч"))
					CreateAndCopy(узел, стандВыч);
			}
			// ИмущВыч is created only for a nonzero СумИмуВыч. It receives ПравоВыч codes outside
			// 101..113, along with НомерУвед, ДатаУвед, ИФНС and СумИмуВыч. Through renamings,
			// ИФНС is stored as ИФНСУвед and КодВыч as КодВычет.
			if (sСтавкаХ.GetSingleNode("СтандИмущВычет/СумИмуВыч") != null
				&& sСтавкаХ.GetSingleNode("СтандИмущВычет/СумИмуВыч").DecimalValue != 0)
			{
				var имущВыч = свДохСтав.CreateChildNode("ИмущВыч");
				foreach (var узел in sСтавкаХ.GetSingleNode("СтандИмущВычет").GetNodeList("ПравоВыч[(КодВыч/@value < 101) or (КодВыч/@value > 113)] | НомерУвед | ДатаУвед | ИФНС | СумИмуВыч"))
					CreateAndCopy(узел, имущВыч);
			}
			// СГДНалПер is appended last, after Ставка, ДохВыч and any СтандВыч or ИмущВыч.
			CreateAndCopy(sСтавкаХ.GetSingleNode("СГДНалПер"), свДохСтав);
			RemoveNodesIfEmpty_СтандИмущВычет(dСправка);
		}

		private static bool TaxNodeIsSignificantlyNotEmpty(DataTreeNode taxNode)
		{
			return taxNode.GetNodeList("СГДНалПер/*").Any(sumNode => sumNode.DecimalValue != 0);
		}

		/// <summary>
		/// Numbers each Справка's ОбщСвИЧ/НомСпр as 1, 2, 3 in document order.
		/// </summary>
		private static void Set_НомСпр(DataTreeNode dНДФЛ2)
		{
			var нСпр = dНДФЛ2.GetNodeList("Справка");
			for (var i = 0; i < нСпр.Count; i++)
				нСпр[i].GetSingleNode("ОбщСвИЧ/НомСпр").Value = (i + 1).ToString();
		}

		private static void RemoveNodesIfEmpty_СтандИмущВычет(DataTreeNode parentNode)
		{
			var стандИмущВыч = parentNode.GetSingleNode("СтандИмущВычет");
			if (стандИмущВыч != null && стандИмущВыч.GetNodeList("ПравоВыч").Count == 0)
				стандИмущВыч.Remove();
		}

		private void CreateSubtree_ИстДох(DataTreeNode dСправка)
		{
			var истДох = dСправка.CreateChildNode("ИстДох");
			истДох.CreateSubtree(corporatePerson ? "СвНАЮЛ" : "СвНАФЛ");
		}

		private static void RemoveNodesIfEmpty_АдрИно(DataTreeNode parentNode)
		{
			// The node is dropped only when both КодСтр and АдрТекст equal string.Empty; a null
			// value keeps АдрИНО.
			var адрИно = parentNode.GetSingleNode("ПолучДох/АдрИНО");
			if ((адрИно.GetSingleNode("КодСтр").Value == string.Empty) && (адрИно.GetSingleNode("АдрТекст").Value == string.Empty))
				адрИно.Remove();
		}

		private static void RemoveNodesIfEmpty_АдрМЖРФ(DataTreeNode parentNode)
		{
			// АдрМЖРФ is dropped only when both Индекс and КодРегион equal string.Empty.
			var адрМЖРФ = parentNode.GetSingleNode("ПолучДох/АдрМЖРФ");
			if ((адрМЖРФ.GetSingleNode("Индекс").Value == string.Empty) && (адрМЖРФ.GetSingleNode("КодРегион").Value == string.Empty))
				адрМЖРФ.Remove();
		}

		private static void RemoveEmptyOptionalNodes(DataTreeNode destinationNode)
		{
			// Same pruning rule: empty-string leaves that are optional and not allowed to be empty
			// are removed.
			var emptyNodes =
				from node in destinationNode.GetNodeList("descendant-or-self::*[not(child::*)]")
				where node.Value == string.Empty && !node.CorrespondingSchemaTreeNode.CanBeEmpty && node.CorrespondingSchemaTreeNode.Optional
				select node;
			foreach (var node in emptyNodes)
				node.Remove();
		}

		/// <summary>
		/// Child names go through renamings, so a source Квартира becomes Кварт. The top
		/// destination node keeps whatever name the caller created.
		/// </summary>
		private static void CopyData(DataTreeNode sourceNode, DataTreeNode destinationNode)
		{
			destinationNode.Value = sourceNode.Value;
			foreach (var sourceChildNode in sourceNode.GetNodeList("child::*"))
				CopyData(sourceChildNode, destinationNode.CreateChildNode(renamings.ContainsKey(sourceChildNode.Name) ? renamings[sourceChildNode.Name] : sourceChildNode.Name));
		}

		/// <summary>
		/// Renames the copied node itself as well: АдрРФ becomes АдрМЖРФ. Names missing from the
		/// table are kept.
		/// </summary>
		private static void CreateAndCopy(DataTreeNode sourceNode, DataTreeNode destinationParentNode)
		{
			CopyData(sourceNode, destinationParentNode.CreateChildNode(renamings.ContainsKey(sourceNode.Name) ? renamings[sourceNode.Name] : sourceNode.Name));
		}

		private static DataTree CreateEmptyDataTree(Schema schema, Settings settings)
		{
			var result = new DataTree(schema, settings);
			result.CreateRootNode();
			return result;
		}

		private bool corporatePerson;

		/// <summary>
		/// StringDictionary compares keys case-insensitively, so a differently cased source name
		/// still maps to the same destination name.
		/// </summary>
		private static readonly StringDictionary renamings = new StringDictionary
			{
				{"АдрРФ", "АдрМЖРФ"},
				{"АдрИно", "АдрИНО"},
				{"Корп", "Корпус"},
				{"Квартира", "Кварт"},
				{"СерНом", "СерНомДок"},
				{"КодВыч", "КодВычет"},
				{"ИФНС", "ИФНСУвед"},
				{"ВозврИФНСПЛ", "ВозврСуммПЛ"},
			};
	}
}
