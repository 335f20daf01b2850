/*
 * Buffers one taxpayer's data from one or more ИнфЧаст in a detached XML element, then writes it
 * into a destination data tree. SaveSourcePersonalData stores ФизЛицо once, adds one rate element
 * per call and keeps every value in a value attribute. LoadPersonalDataToDestination must follow
 * all saves: it creates Данные_о_налогоплательщике, copies only names the schema knows, and fills
 * in missing required nodes.
 */
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	class PersonalData2005 : PersonalData
	{
		public PersonalData2005(XmlDocument personalDataStoreDoc)
		{
			this.personalDataStoreDoc = personalDataStoreDoc;
			// The element is created through the store document but never appended to it, so it
			// serves only as a private buffer.
			personalDataElement = personalDataStoreDoc.CreateElement("Данные_о_налогоплательщике");
		}

		public void SaveSourcePersonalData(DataTreeNode sourcePersonalNode)
		{
			if (personalDataElement.SelectSingleNode("ФизЛицо") == null)
			{
				var физЛицоElement = (XmlElement)personalDataElement.AppendChild(
					personalDataStoreDoc.CreateElement("ФизЛицо"));
				SaveData(физЛицоElement, sourcePersonalNode.GetSingleNode("ФизЛицо"));
			}

			var дох = sourcePersonalNode.GetSingleNode("Доходы");
			// The Ставка value picks the element name, so 13 gives Ставка13. Two saves with the
			// same rate produce two sibling Ставка13 elements.
			var incomeNodeName = GetIncomeNodeName(дох.GetSingleNode("Ставка").IntValue);
			var newIncomeELement = (XmlElement)personalDataElement.AppendChild(personalDataStoreDoc.CreateElement(incomeNodeName));

			string[] nodeNames = { "Доходы", "СГДНалПер", "СтандИмущВычет", "ПерНалБюдж" };
			foreach (var sourceNode in sourcePersonalNode.GetNodeList(string.Join(" | ", nodeNames)))
				SaveData((XmlElement)newIncomeELement.AppendChild(personalDataStoreDoc.CreateElement(sourceNode.Name)), sourceNode);
		}

		public void LoadPersonalDataToDestination(DataTreeNode destinationParentNode)
		{
			var destinationNode = destinationParentNode.CreateChildNode(destinationParentNode.CorrespondingSchemaTreeNode.FindChildNodeByDataName("Данные_о_налогоплательщике"));
			LoadData(destinationNode, personalDataElement);
			EnsureNecessaryNodesExist(destinationNode);
		}

		private static void EnsureNecessaryNodesExist(DataTreeNode destinationNode)
		{
			var emptyNoneOptionalChildSchemaNodes =
				from child in destinationNode.CorrespondingSchemaTreeNode.ChildDataNodes
				where !child.Optional
				select child.DataNodeName;
			// Adds a subtree for every non-optional schema child that has no node yet, then
			// recurses into all children, including the ones just created.
			foreach (var nodeName in emptyNoneOptionalChildSchemaNodes.Where(name => destinationNode.GetSingleNode(name) == null))
				destinationNode.CreateSubtree(nodeName);
			foreach (var childNode in destinationNode.GetNodeList("child::*"))
				EnsureNecessaryNodesExist(childNode);
		}

		private static void LoadData(DataTreeNode destinationNode, XmlElement sourceElement)
		{
			foreach (XmlElement childElement in sourceElement.SelectNodes("child::*"))
			{
				// An element whose name matches no schema child is skipped along with its whole
				// subtree.
				var childSchemaNode = destinationNode.CorrespondingSchemaTreeNode.FindChildNodeByDataName(childElement.LocalName);
				if (childSchemaNode != null)
				{
					var newNode = destinationNode.CreateChildNode(childSchemaNode);
					newNode.Value = childElement.GetAttribute("value");
					LoadData(newNode, childElement);
				}
			}
		}

		private void SaveData(XmlElement storage, DataTreeNode dataTreeNode)
		{
			// Children become child elements with unchanged names, so LoadData can read each value
			// back from the value attribute.
			storage.SetAttribute("value", dataTreeNode.Value);
			foreach (var childNode in dataTreeNode.GetNodeList("child::*"))
				SaveData((XmlElement)storage.AppendChild(personalDataStoreDoc.CreateElement(childNode.Name)), childNode);
		}

		private readonly XmlElement personalDataElement;
		private readonly XmlDocument personalDataStoreDoc;
	}
}
