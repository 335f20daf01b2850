/*
 * Writes a data tree as an XML request by running the tree's root XML through an XSLT stylesheet
 * embedded in the assembly, with the text encoded in the Windows-1251 code page. Both Save
 * overloads funnel into Convert. GetCorrectFileName builds a distinct file name from values found
 * in the tree.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;


namespace TelnoVik.GARLENOR.DOM
{
	public class EgrulSaver : ISaver
	{
		public void Save(DataTreeNode dataTreeNode, string filename)
		{
			FileInfo fileInfo = new FileInfo(filename);
			using(StreamWriter streamWriter = new StreamWriter(fileInfo.FullName, false, Encoding.GetEncoding(1251)))
				Convert(dataTreeNode.DataTree, streamWriter);
		}

		public void Save(DataTreeNode dataTreeNode, Stream stream)
		{
			// The writer is flushed but not disposed, so the caller's stream stays open after
			// saving.
			StreamWriter streamWriter = new StreamWriter(stream, Encoding.GetEncoding(1251));
			Convert(dataTreeNode.DataTree, streamWriter);
			streamWriter.Flush();
		}

		public string GetCorrectFileName(DataTreeNode dataTreeNode)
		{
			// Gives EgrRequest_, then the ИНН and ОГРН values joined with no separator, an
			// underscore, the current date as yyyyMMdd, an underscore and a new GUID. Two calls on
			// the same day still produce different names.
			return string.Format("EgrRequest_{0}{1}_{2}_{3}.xml"
								 , dataTreeNode.GetSingleNode("//ИНН").Value
								 , dataTreeNode.GetSingleNode("//ОГРН").Value
								 , DateTime.Now.ToString("yyyyMMdd")
								 , Guid.NewGuid());
		}

		public void Convert(DataTree source, TextWriter output)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			// The resource name is looked up under the namespace of GetType(), and the stylesheet
			// is loaded again on every call.
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType(), "EgrRequestTransform.xslt");
			transform.Load(new XmlTextReader(stream));
			XPathDocument document = new XPathDocument(new StringReader(source.RootNode.dataXmlElement.OuterXml));
			transform.Transform(document, null, output);
		}
	}
}
