/*
 * Looks up one attribute value in an XML stream by an element path such as "/root/item". Each
 * lookup rewinds the stream and reads it forward, tracking the element names from the root down to
 * the current depth. It returns the named attribute of the first element whose chain equals the
 * path, and malformed XML gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class XmlElementReader
{
	public XmlElementReader(Stream stream)
	{
		this.stream = stream;
	}

	[CanBeNull]
	public string FindValue(string pathString, string attribute)
	{
		try
		{
			return FindValueInternal(pathString, attribute);
		}
		catch(XmlException)
		{
			return null;
		}
	}

	private string FindValueInternal(string pathString, string attribute)
	{
		stream.Seek(0, SeekOrigin.Begin);

		// Leading and trailing slashes are dropped, so "/a/b/" and "a/b" both give ["a", "b"];
		// names are compared as the reader reports them, prefixes included.
		var path = pathString.Trim('/').Split('/');
		var xmlReader = new XmlTextReader(stream);
		// A null resolver stops the reader from fetching external DTDs or entities referenced by
		// the document.
		xmlReader.XmlResolver = null;

		while(xmlReader.Read())
		{
			if(xmlReader.NodeType == XmlNodeType.Element)
			{
				UpdatePath(xmlReader.Depth, xmlReader.Name);

				// An element at the right path without the attribute does not end the search;
				// later elements with the same path are still checked.
				if(EnumerableEqualityComparer.AreEqual(path, currentPath.ToArray()))
				{
					while(xmlReader.MoveToNextAttribute())
					{
						if(xmlReader.Name == attribute)
							return xmlReader.Value;
					}
				}
			}
		}

		return null;
	}

	private void UpdatePath(int depth, string name)
	{
		// Aligns currentPath to depth + 1 entries before storing the name. At depth 2 with ["a",
		// "b"], one blank slot is added; returning to depth 0 from three entries removes the last
		// two.
		var nulsCount = depth + 1 - currentPath.Count;
		if(nulsCount > 0)
			currentPath.AddRange(Enumerable.Repeat("", nulsCount));
		else if(nulsCount < 0)
			currentPath.RemoveRange(depth + 1, -nulsCount);
		currentPath[depth] = name;
	}

	private readonly Stream stream;
	private readonly List<string> currentPath = new List<string>();
}
