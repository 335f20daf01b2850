/*
 * Pulls name-value pairs from an XML stream lazily into a cache, parsing only as far as a lookup
 * needs. The current element path is tracked so that each value is also stored under
 * path-qualified keys. Subclasses decide through StopRead when parsing should end for good.
 */
using System.Collections.Generic;
using System.Xml;
using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fns.RequisiteReaders;

namespace TelnoVik.Formats
{
	internal abstract class XmlRequisiteReaderBase : IRequisitesReader
	{
		private readonly int maxParentTagsInPath;
		private readonly XmlReader xmlReader;
		/// <summary>
		/// The stack of open element names from the root; it is protected so subclasses can test it
		/// in StopRead.
		/// </summary>
		protected readonly LinkedList<string> pathList = new LinkedList<string>();
		private readonly IRequisiteCache requisiteCache = new RequisiteCache();
		/// <summary>
		/// parsed marks that ReadAll has consumed the document; stop marks that StopRead ended
		/// parsing, after which lookups only consult the cache.
		/// </summary>
		private bool parsed;
		private bool stop;

		protected abstract bool StopRead();

		protected XmlRequisiteReaderBase(XmlReader xmlReader)
		{
			this.xmlReader = xmlReader;
			this.maxParentTagsInPath = 2;
		}

		protected XmlRequisiteReaderBase(XmlReader xmlReader, int maxParentTagsInPath)
		{
			this.xmlReader = xmlReader;
			this.maxParentTagsInPath = maxParentTagsInPath;
		}

		/// <summary>
		/// Advances the XML reader only until the name appears in the cache, parsing stops or the
		/// input ends, so early requisites are found without reading the rest.
		/// </summary>
		public string Read(string name)
		{
			while (!stop && !requisiteCache.Contains(name) && xmlReader.Read())
				ParseNode();
			return requisiteCache.GetValue(name);
		}

		/// <summary>
		/// The first call parses everything that remains; later calls answer from the cache alone.
		/// </summary>
		public IEnumerable<string> ReadAll(string name)
		{
			if (!parsed)
			{
				while (!stop && xmlReader.Read())
					ParseNode();
				parsed = true;
			}
			return requisiteCache.GetValues(name);
		}

		private void ParseNode()
		{
			switch (xmlReader.NodeType)
			{
			case XmlNodeType.Element:
				// The element is pushed before StopRead, so StopRead sees the path including the
				// element itself; a stopping element's attributes are not read.
				pathList.AddLast(xmlReader.Name);
				if (StopRead())
				{
					stop = true;
				}
				else
				{
					while (xmlReader.MoveToNextAttribute())
					{
						var attributeName = xmlReader.Name;
						var value = xmlReader.Value;
						// For <Doc><СвНП ОКПО="1"/> with the default depth 2, "1" is stored under
						// "ОКПО", "СвНП@ОКПО" and "Doc/СвНП@ОКПО".
						Add(attributeName, value);
						AddWithParentTags(pathList, 1, attributeName, value);
						AddWithParentTags(pathList, maxParentTagsInPath, attributeName, value);
					}
					xmlReader.MoveToElement();
					// Self-closing elements produce no EndElement node, so they are popped here to
					// keep the path correct.
					if (xmlReader.IsEmptyElement)
						pathList.RemoveLast();
				}
				break;
			case XmlNodeType.Text:
				var text = xmlReader.Value;
				// Text is keyed by its enclosing element's name and by the path of up to
				// maxParentTagsInPath elements. Node types other than elements, text and end tags
				// are ignored.
				Add(pathList.Last.Value, text);
				AddWithParentTags(pathList, maxParentTagsInPath, null, text);
				break;
			case XmlNodeType.EndElement:
				pathList.RemoveLast();
				break;
			}
		}

		private void Add(string name, string value)
		{
			requisiteCache.Add(name, value);
		}

		private void AddWithParentTags(LinkedList<string> currentPath, int parentTagsCount, string attibuteName, string value)
		{
			var pathString = GetPathString(currentPath, parentTagsCount);
			if (pathString == null)
				return;
			Add(attibuteName != null ? string.Format("{0}@{1}", pathString, attibuteName) : pathString, value);
		}

		private static string GetPathString(LinkedList<string> currentPath, int parentTagsCount)
		{
			// Takes the last min(Count, parentTagsCount) names: for path [A, B, C] and count 2 the
			// result is "B/C". Null is returned for an empty path or a count of 0 or less.
			if (currentPath == null || currentPath.Count == 0 || parentTagsCount <= 0)
				return null;
			var tags = currentPath.Count < parentTagsCount ? currentPath.Count : parentTagsCount;
			var pathParts = new string[tags];
			var node = currentPath.Last;
			for (int i = tags; node != null && i > 0; node = node.Previous)
			{
				pathParts[--i] = node.Value;
			}
			return string.Join("/", pathParts);
		}
	}
}
