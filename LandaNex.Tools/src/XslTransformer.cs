/*
 * Compiles an XSLT stylesheet given as a string and runs it over the XML read from an IData
 * stream, returning the output as a string. Transform checks its arguments, compiles the
 * stylesheet through CreateTransform and passes the stream to the private overload. TryTransform
 * wraps Transform, logs XML and XSLT errors and returns null for them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class XslTransformer : IXslTransformer
{
	public string TryTransform(IData xmlData, string xslt, Dictionary<string, object> parameters = null)
	{
		try
		{
			return Transform(xmlData, xslt, parameters);
		}
		catch(Exception exc) when (exc is XmlException || exc is XsltException)
		{
			logger.Error("Error while trying to perform xslt transformation", exc);
			// Only XML and XSLT errors become null here; null arguments and any other exception
			// still reach the caller.
			return null;
		}
	}

	public string Transform(IData xmlData, string xslt, Dictionary<string, object> parameters = null)
	{
		if(xmlData == null)
			throw new ArgumentNullException("xmlData");
		if(xslt == null)
			throw new ArgumentNullException("xslt");

		// The stylesheet is compiled again on every call, and the data stream is disposed once the
		// output is written.
		using(var stream = xmlData.GetStream())
			return Transform(stream, CreateTransform(xslt), parameters);
	}

	public XslCompiledTransform CreateTransform(string xslt)
	{
		using(var stringReader = new StringReader(xslt))
		using(var reader = XmlReader.Create(stringReader))
		{
			var transform = new XslCompiledTransform();
			transform.Load(reader);
			return transform;
		}
	}

	private string Transform(Stream xmlStream, XslCompiledTransform transform, Dictionary<string, object> parameters)
	{
		var sb = new StringBuilder();
		// Auto conformance lets the writer accept output that is a fragment or plain text, not
		// only a complete document.
		var setting = new XmlWriterSettings
		{
			ConformanceLevel = ConformanceLevel.Auto
		};
		using(var reader = XmlReader.Create(xmlStream))
		using(var writer = XmlWriter.Create(sb, setting))
		{
			var arguments = GetArguments(parameters);
			transform.Transform(reader, arguments, writer);
		}
		return sb.ToString();
	}

	private XsltArgumentList GetArguments([CanBeNull] Dictionary<string, object> parameters)
	{
		// A null list means the stylesheet runs with no parameters.
		if(parameters == null)
			return null;
		var arguments = new XsltArgumentList();
		// Parameters are added with an empty namespace URI, so stylesheet params must be
		// unqualified.
		parameters.ForEach(param => arguments.AddParam(param.Key, "", param.Value));
		return arguments;
	}

	private static readonly ILog logger = LogManager.GetLogger("");
}
