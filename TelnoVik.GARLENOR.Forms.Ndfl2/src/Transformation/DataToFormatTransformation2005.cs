/*
 * Builds a destination tree with one ИнфЧаст for each rate node of each Данные_о_налогоплательщике
 * whose СГДНалПер holds a nonzero sum. Transform stores the corporatePerson flag first, because
 * CreateEmptyDataTree and the ОбщСвИЧ and ИстДох builders read it to decide which branch to keep.
 * After all copying, empty optional leaves are pruned and НомДок values are numbered from 1.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public class DataToFormatTransformation2005 : DataToFormatTransformation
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
			Set_НомДок(destinationDataTree.RootNode);
		}

		private void CopyPersonalData(DataTreeNode sourcePersonalNode, DataTreeNode destinationParentNode)
		{
			// Each kept rate node gets its own ИнфЧаст with its own copy of the same ФизЛицо, so a
			// taxpayer with two qualifying rates yields two ИнфЧаст. Only these four rate names
			// are considered.
			foreach (var taxNode in sourcePersonalNode.GetNodeList("Ставка9 | Ставка13 | Ставка35 | Ставка30").Where(TaxNodeIsSignificantlyNotEmpty))
			{
				var destinationРазд2 = destinationParentNode.CreateChildNode("ИнфЧаст");
				CreateSubtree_ОбщСвИЧ(destinationРазд2);
				CreateSubtree_ИстДох(destinationРазд2);
				CopyData(sourcePersonalNode.GetSingleNode("ФизЛицо"), destinationРазд2.CreateChildNode("ФизЛицо"));
				// The rate node's children go directly under ИнфЧаст, and its own value is set on
				// ИнфЧаст itself.
				CopyData(taxNode, destinationРазд2);
				RemoveNodesIfEmpty_АдрИно(destinationРазд2);
				RemoveNodesIfEmpty_СтандИмущВычет(destinationРазд2);
			}
		}

		private static bool TaxNodeIsSignificantlyNotEmpty(DataTreeNode taxNode)
		{
			// A rate node counts only if some child of its СГДНалПер has a nonzero DecimalValue.
			// If there are no such children, or all of them are zero, no ИнфЧаст is built for it.
			return taxNode.GetNodeList("СГДНалПер/*").Any(sumNode => sumNode.DecimalValue != 0);
		}

		/// <summary>
		/// Nodes are numbered 1, 2, 3 in document order across all ИнфЧаст. This runs after
		/// pruning, so only НомДок nodes that survive get a number.
		/// </summary>
		private static void Set_НомДок(DataTreeNode parentNode)
		{
			var nomDoc = parentNode.GetNodeList("ИнфЧаст/ОбщСвИЧ/ИдДок/НомДок");
			for (var i = 0; i < nomDoc.Count; i++)
				nomDoc[i].Value = (i + 1).ToString();
		}

		private static void RemoveNodesIfEmpty_СтандИмущВычет(DataTreeNode parentNode)
		{
			var стандИмущВыч = parentNode.GetSingleNode("СтандИмущВычет");
			if (стандИмущВыч != null && стандИмущВыч.GetNodeList("ПравоВыч").Count == 0)
				стандИмущВыч.Remove();
		}

		private void CreateSubtree_ОбщСвИЧ(DataTreeNode parentNode)
		{
			var общСвИЧ = parentNode.CreateSubtree("ОбщСвИЧ");
			// Removes ИННФЛ when corporatePerson is true and ИдОтпрЮЛ when it is false, so only
			// one sender identifier stays.
			общСвИЧ.GetSingleNode("ИдДок/ИдОтпр/" + (corporatePerson ? "ИННФЛ" : "ИдОтпрЮЛ")).Remove();
		}

		private void CreateSubtree_ИстДох(DataTreeNode parentNode)
		{
			var истДох = parentNode.CreateChildNode("ИстДох");
			истДох.CreateSubtree(corporatePerson ? "ЮЛ" : "ФЛ");
		}

		private static void RemoveNodesIfEmpty_АдрИно(DataTreeNode parentNode)
		{
			var адрИно = parentNode.GetSingleNode("ФизЛицо/АдрИно");
			if (string.IsNullOrEmpty(адрИно.GetSingleNode("КодСтр").Value) && string.IsNullOrEmpty(адрИно.GetSingleNode("АдрТекст").Value))
				адрИно.Remove();
		}

		/// <summary>
		/// Removes each leaf whose value is null or empty and whose schema node is optional and not
		/// allowed to be empty. Leaves allowed to be empty stay.
		/// </summary>
		private static void RemoveEmptyOptionalNodes(DataTreeNode destinationNode)
		{
			var emptyNodes =
				from node in destinationNode.GetNodeList("descendant-or-self::*[not(child::*)]")
				where string.IsNullOrEmpty(node.Value) && !node.CorrespondingSchemaTreeNode.CanBeEmpty && node.CorrespondingSchemaTreeNode.Optional
				select node;
			foreach (var node in emptyNodes)
				node.Remove();
		}

		private static void CopyData(DataTreeNode sourceNode, DataTreeNode destinationNode)
		{
			destinationNode.Value = sourceNode.Value;
			foreach (var sourceChildNode in sourceNode.GetNodeList("child::*"))
				CopyData(sourceChildNode, destinationNode.CreateChildNode(sourceChildNode.Name));
		}

		private DataTree CreateEmptyDataTree(Schema schema, Settings settings)
		{
			var result = new DataTree(schema, settings);
			result.CreateRootNode();
			var destinationРазд = result.RootNode.CreateSubtree("СлЧаст");
			// Keeps one sender branch: ФЛ is removed when corporatePerson is true, ЮЛ otherwise.
			// This is why corporatePerson must be set before this call.
			destinationРазд.GetSingleNode("СвОтпр/Отправитель/" + (corporatePerson ? "ФЛ" : "ЮЛ")).Remove();
			return result;
		}

		private bool corporatePerson;
	}
}
