/*
 * Disposable XML reader exposing Read, attribute lookup, node type and EOF.
 */
using System;
using System.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Tools.IO.Xml
{
	public interface IXmlReaderWrapper : IDisposable
	{
		bool Read();

		string GetAttribute(string name);

		XmlNodeType NodeType { get; }

		bool EOF { get; }
	}
}
