/*
 * Turns a line-based text file, read as code page 866, into a file element. The lines @@@, === and
 * ### become ending elements with a value, and every other line becomes a node element split at
 * the colon into lexeme and value. GetStream returns the result as windows-1251 bytes, matching
 * the written declaration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	internal static class TransformTxtToXml
	{
		private const string declaration = "<?xml version='1.0' encoding='windows-1251'?>";
		public static Stream GetStream(Stream content)
		{
			var innerXml = LinearTransform(content);
			return new MemoryStream(Encoding.GetEncoding(1251).GetBytes(innerXml));
		}

		public static string LinearTransform(Stream content)
		{
			try
			{
				content.Seek(0, SeekOrigin.Begin);

				var xnk = new XElement("file");
				var strReader = new StreamReader(content, Encoding.GetEncoding(866));
				foreach(var il in strReader.Lines())
				{
					XElement e;
					switch(il)
					{
					case "@@@":
					case "===":
					case "###":
						e = new XElement("ending");
						e.SetAttributeValue("value", il);
						xnk.Add(e);
						continue;
					}
					// A line without a colon becomes a node with the whole line as lexeme and an
					// empty value.
					var i = il.Contains(":") ? il.Split(':') : new[] { il, "" };
					e = new XElement("node");
					e.SetAttributeValue("lexeme", i[0]);
					e.SetAttributeValue("value", i[1]);
					xnk.Add(e);
				}
				return (declaration + xnk);
			}
			catch(Exception)
			{
				// Read failures are caught as well, since Lines is enumerated inside the try; any
				// error surfaces as this InvalidOperationException.
				throw new InvalidOperationException("BadTxtFileException");
			}
		}

		private static IEnumerable<string> Lines(this TextReader source)
		{
			string line;
			while((line = source.ReadLine()) != null)
				yield return line;
		}
	}
}
