/*
 * Merges several classification XML documents into one. Documents are sorted by Priority, the
 * first is deep-cloned as the base, and each later one is merged into it recursively. Child
 * elements are matched by their integer id, attributes missing from the base are copied, and
 * conflicting values keep the base's. A ClassificationNode tree mirrors the base by id so matches
 * are found by index, and it drops elements whose id is invalid for their name or already taken.
 * Content problems go to an optional message handler and do not stop the union.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Tools;

namespace Kontur.FormsClassification.Core.Unitor
{
	/// <summary>
	/// Класс, объединяющий документы Classification из разных пакетов
	/// </summary>
	public static class ClassificationUnitor
	{
		/// <summary>
		/// Объединяет набор документов Classification
		/// </summary>
		/// <param name="documents">Набор объединяемых документов</param>
		public static XmlDocument Union(params XmlResource[] documents) => Union(documents, null);
		
		/// <summary>
		/// Объединяет набор документов Classification
		/// </summary>
		/// <param name="documents">Набор объединяемых документов</param>
		/// <param name="messageHandler">Обработчик ошибок при объединении</param>
		/// <remarks>
		/// Файлы с одинаковым приоритетом сливаются по порядку,
		/// файлы с более низким приоритетом не могут перезаписать файлы с более высоким приоритетом
		/// </remarks>
		public static XmlDocument Union(ICollection<XmlResource> documents, Action<string> messageHandler = null)
		{
			if(documents.IsEmpty() || documents.Any(d => d == null))
				throw new ArgumentException(nameof(documents));

			// OrderBy is stable, so documents of equal priority keep their given order; the base
			// is one with the smallest Priority value.
			var orderedDocs = documents.OrderBy(x => x.Priority).ToList();
			var union = new XmlResource
			{
				Name = orderedDocs.First().Name,
				Xml = (XmlDocument) orderedDocs.First().Xml.CloneNode(true),
				Priority = orderedDocs.First().Priority
			};
			if(union.Xml.DocumentElement == null)
				throw new InvalidOperationException("DocumentElement == null");
			var basePriority = union.Priority;
			var baseNode = new ClassificationNode(union.Xml.DocumentElement, messageHandler);

			foreach(var resource in orderedDocs.Skip(1))
			{
				// Only documents sharing the base's priority may add new elements silently; others
				// still add them but report it.
				var canAddElement = resource.Priority == basePriority;
				if(resource.Xml.DocumentElement != null)
					MergeElement(baseNode, resource.Xml.DocumentElement, canAddElement, "", resource.Name, messageHandler);
			}

			return union.Xml;
		}

		private static void MergeElement(ClassificationNode baseNode, XmlElement pluginElement, bool canAddElement, string xpath, string xres, Action<string> messageHandler)
		{
			MergeAttributes(baseNode.Element, pluginElement, xpath, xres, messageHandler);

			// Children without an id attribute are skipped; a non-numeric id makes int.Parse throw
			// and aborts the union.
			var elements = pluginElement.ChildNodes
				.OfType<XmlElement>()
				.Where(e => !string.IsNullOrEmpty(e.Attributes["id"]?.Value))
				.Select(e => new {element = e, id = int.Parse(e.Attributes["id"].Value)})
				.ToList();
			foreach(var elementId in elements)
			{
				// Paths are built from ids only, e.g. format 3 in group 12 becomes '/12/3', and
				// appear only in messages.
				var newXpath = $"{xpath}/{elementId.id}";

				var node = baseNode.FindChild(elementId.id);
				if(node != null)
				{
					MergeElement(node, elementId.element, canAddElement, newXpath, xres, messageHandler);
				}
				else
				{
					if (baseNode.Element.OwnerDocument == null)
						throw new InvalidOperationException("OwnerDocument == null");
					if(!canAddElement)
						messageHandler?.Invoke("Node does not exist in the kernel. Fix this. Node will be added. File: '" + xres + "', path: '" + newXpath + "'");
					// The plugin element is imported with its whole subtree, then registered,
					// which may remove it again if its id is invalid or duplicated.
					var child = (XmlElement)baseNode.Element.OwnerDocument.ImportNode(elementId.element, true);
					baseNode.Element.AppendChild(child);
					baseNode.AddChildNode(elementId.id, child, messageHandler);
				}
			}
		}

		private static void MergeAttributes(XmlElement victim, XmlElement plugin, string xpath, string xres, Action<string> messageHandler)
		{
			// Conflicts between the two document elements are resolved silently; deeper conflicts
			// are reported.
			bool isRoot = IsRoot(victim) && IsRoot(plugin);

			foreach(XmlAttribute attr in plugin.Attributes)
			{
				if(attr.Name == "id")
					continue;

				var victimAttribute = victim.GetAttributeNode(attr.LocalName, attr.NamespaceURI);
				if(victimAttribute != null)
				{
					if(victimAttribute.Value != attr.Value)
					{
						if(!isRoot)
							messageHandler?.Invoke("Merging attributes with the same name but different values. Fix this. For attribute '" + attr.Name + "', the value is '" + victimAttribute.Value + "'. Value '" + attr.Value + "' will be ignored. File: '" + xres + "', path: '" + xpath + "'");
						continue;
					}
				}

				// At the root, a prefixed attribute such as a namespace declaration is set by its
				// qualified name so the prefix is kept.
				bool setQualifiedAttribute = isRoot && attr.Name.Contains(":");
				if (setQualifiedAttribute)
					victim.SetAttribute(attr.Name, attr.Value);
				else
					victim.SetAttribute(attr.LocalName, attr.NamespaceURI, attr.Value);
			}
		}

		private static bool IsRoot(XmlNode node) => node.ParentNode?.NodeType == XmlNodeType.Document;

		private static void RemoveChildWithCollapse(XmlElement node, XmlNode oldChild)
		{
			node.RemoveChild(oldChild);
			// Marks a now childless element as empty so it is written as a self-closing tag.
			if (!node.HasChildNodes)
				node.IsEmpty = true;
		}

		private class ClassificationNode
		{
			private readonly List<ClassificationNode> nodes = new List<ClassificationNode>();

			public ClassificationNode(XmlElement element, Action<string> messageHandler)
			{
				Element = element;
				// Ordering by id keeps the first of several equal-id children in document order;
				// later ones are removed as duplicates.
				var childElements = element.ChildNodes
					.OfType<XmlElement>()
					.Where(e => !string.IsNullOrEmpty(e.Attributes["id"]?.Value))
					.Select(e => new {element = e, id = int.Parse(e.Attributes["id"].Value)})
					.OrderBy(e => e.id)
					.ToList();
				foreach(var elementId in childElements)
					AddChildNode(elementId.id, elementId.element, messageHandler);
			}

			public XmlElement Element { get; }

			public void AddChildNode(int id, XmlElement element, Action<string> messageHandler)
			{
				var checkId = CheckId(id, element.Name);
				if(checkId != true)
				{
					RemoveChildWithCollapse(Element, element);
					messageHandler?.Invoke(checkId == null ? $"Unknown element name {element.Name}. Element will be ignored" : $"Invalid id '{id}' for element '{element.Name}'. Element will be ignored");
					return;
				}

				while(nodes.Count <= id) nodes.Add(null);
				if(nodes[id] != null)
				{
					RemoveChildWithCollapse(Element, element);
					messageHandler?.Invoke($"Element '{element.Name}' with id '{id}' already exists. Element will be ignored");
					return;
				}

				nodes[id] = new ClassificationNode(element, messageHandler);
			}

			private static bool? CheckId(int id, string elementName)
			{
				// Formats take ids 1 to 999, variants 1 to 99 and groups any positive id; any
				// other element name gets null and is removed.
				switch(elementName)
				{
				case "group":
					return id > 0;
				case "format":
					return id > 0 && id < 1000;
				case "variant":
					return id > 0 && id < 100;
				default:
					return null;
				}
			}

			public ClassificationNode FindChild(int id) => nodes.Count <= id ? null : nodes[id];

			public override string ToString() => Element.Attributes["id"]?.Value ?? "";
		}
	}
}
