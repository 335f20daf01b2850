/*
 * Gives each lexeme a 0-based index in schema order. The constructor walks the schema tree under
 * "storage/node" and builds a temporary XML tree holding one element per lexeme. Only io entries
 * of the wanted category or Common are used, and nodes named "Показатели" are skipped. A pre-order
 * walk of that tree then numbers the lexemes, and the temporary document is released. The indexer
 * returns -1 for an unknown lexeme.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	using Storage.Schema;

	public class NodesOrder
	{
		private readonly Category category;
		private readonly Dictionary<string, int> order = new Dictionary<string, int>();
		private readonly Dictionary<string, XmlElement> lexemes = new Dictionary<string, XmlElement>();
		private int index;
		/// <summary>
		/// Names of schema nodes entered since the last lexeme element was placed; they become XML
		/// elements only once a lexeme below them is found.
		/// </summary>
		private List<string> foundedPath;
		private XmlDocument xmlDocument = new XmlDocument();
		private XmlElement currentBuildPosition;

		public NodesOrder(Schema schema, Category category)
		{
			this.category = category;
			var schemaTreeNode = schema.RootNode.GetSingleNode("storage/node");
			var xmlElement = xmlDocument.CreateElement(schemaTreeNode.GetAttribute("name"));
			xmlDocument.AppendChild(xmlElement);
			SetCurrentBuildPosition(xmlElement);
			RecursiveBuildTree(schemaTreeNode);
			RecursiveBuildOrder(xmlElement);
			xmlDocument = null;
		}

		public int Count
		{
			get { return order.Count; }
		}

		public int this[string name]
		{
			get { return order.ContainsKey(name) ? order[name] : -1; }
		}

		public IDictionary Dictionary
		{
			get { return order; }
		}

		private void RecursiveBuildTree(SchemaTreeNode treeNode)
		{
			// Only io children with a matching category and a non-empty lexeme are used.
			foreach (var lexeme in treeNode.GetNodeList("io").Where(NeedLoad).Select(n => n.GetAttribute("lexeme")).Where(lexeme => !string.IsNullOrEmpty(lexeme)))
				if (lexemes.ContainsKey(lexeme)) 
				{
					// A lexeme already placed moves the build position back to its existing
					// element instead of creating a second one.
					SetCurrentBuildPosition(lexemes[lexeme]);
				}
				else
				{
					// Turns the pending path into nested elements under the current position, and
					// the lexeme is stored on the deepest one.
					foreach (var element in foundedPath.Select(name => xmlDocument.CreateElement(name)))
					{
						currentBuildPosition.AppendChild(element);
						currentBuildPosition = element;
					}
					currentBuildPosition.SetAttribute("lexeme", lexeme);
					lexemes.Add(lexeme, currentBuildPosition);
					SetCurrentBuildPosition(currentBuildPosition);
				}
			foreach (var child in treeNode.GetNodeList("node"))
			{
				// Skips "Показатели" subtrees entirely, so their lexemes get no index.
				if ("Показатели" == child.GetAttribute("name")) continue;
				foundedPath.Add(child.GetAttribute("name"));
				RecursiveBuildTree(child);
			}
			// Leaving a node that produced no element pops its name from the pending path. If its
			// element was already created, the path is empty and the position moves up one element
			// instead. For A(lexeme a) containing B(lexeme b), leaving B returns the position to
			// A, and leaving A returns it to the root.
			if (foundedPath.Count > 0) foundedPath.RemoveAt(foundedPath.Count - 1);
			else currentBuildPosition = currentBuildPosition.ParentNode as XmlElement;
		}

		private void RecursiveBuildOrder(XmlElement xmlElement)
		{
			var lexeme = xmlElement.GetAttribute("lexeme");
			if (lexeme != "")
				order.Add(lexeme, index++);
			foreach (XmlElement child in xmlElement.ChildNodes) RecursiveBuildOrder(child);
		}

		private bool NeedLoad(SchemaTreeNode schemaTreeNode)
		{
			var nodeCategory = schemaTreeNode.Category;
			return nodeCategory == category || nodeCategory == Category.Common;
		}

		private void SetCurrentBuildPosition(XmlElement startingPoint)
		{
			foundedPath = new List<string>();
			currentBuildPosition = startingPoint;
		}
	}
}
