/*
 * Wraps another properties collector. When that collector expects a different presentation than
 * this wrapper's Type, the stream is converted first: a format-3 text file becomes XML, then a
 * BeforePreload XSLT embedded in the assembly is applied if one exists for the form. The result is
 * passed to the wrapped collector.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;
using Kontur.FormsClassification.Trash;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	public class PropertiesCollectorWithBeforePreload : IHlPropertiesCollector
	{
		private readonly IHlPropertiesCollector legacyPropertiesCollector;
		private readonly IClassificationTrash classificationTrash;
		private readonly int gfv;

		public PropertiesCollectorWithBeforePreload(IHlPropertiesCollector legacyPropertiesCollector,
			LegacyPresentationType fufPresentationType, IClassificationTrash classificationTrash, int gfv)
		{
			this.legacyPropertiesCollector = legacyPropertiesCollector;
			this.classificationTrash = classificationTrash;
			this.gfv = gfv;
			Type = fufPresentationType;
		}

		public LegacyPresentationType Type { get; }

		public System.Collections.Specialized.NameValueCollection GetProperties(Stream file)
		{
			// Only a wrapped Fuf collector under an InnerFuf wrapper is refused. Equal types pass
			// the stream through untouched, and any other mismatch converts it.
			if(legacyPropertiesCollector.Type == LegacyPresentationType.Fuf && Type == LegacyPresentationType.InnerFuf)
				throw new XmlException("Can't collect properties from InnerFuf");
			var presentFile = Type == legacyPropertiesCollector.Type ? file : ConvertToInnerFuf(file);
			return legacyPropertiesCollector.GetProperties(presentFile);
		}

		private Stream ConvertToInnerFuf(Stream fufStream)
		{
			if(classificationTrash.IsFormat3InFS(gfv))
				fufStream = TransformTxtToXml.GetStream(fufStream);
			// Forms where IsStatForm holds and IsBuhStatActualForm does not share one stylesheet
			// prefix. Others use their gfv, so for gfv 1234 the resource name must end with
			// BeforePreload.1234.BeforePreload.xslt.
			var xsltPrefix = classificationTrash.IsStatForm(gfv) && !classificationTrash.IsBuhStatActualForm(gfv) ? "401605" : gfv.ToString();
			var assembly = GetType().Assembly;

			var beforepreloadXslName = assembly
				.GetManifestResourceNames()
				.SingleOrDefault(r => r.EndsWith("BeforePreload." + xsltPrefix + ".BeforePreload.xslt"));

			// With no stylesheet the stream goes on as is, possibly already converted from text;
			// more than one match makes SingleOrDefault throw.
			if(beforepreloadXslName == null)
				return fufStream;

			var xslStream = assembly
				.GetManifestResourceStream(beforepreloadXslName);
			if(xslStream == null)
				throw new InvalidOperationException(string.Format("Not found xslt for {0}", gfv));

			var transform = new XslCompiledTransform();
			var xmlReader = XmlReader.Create(xslStream);
			transform.Load(xmlReader);

			var resultEncoding = classificationTrash.GetEncodingForXmlPresentment(gfv);
			var transformResult = DoTransformToXml(transform, fufStream, resultEncoding);

			return transformResult;
		}

		private static Stream DoTransformToXml(XslCompiledTransform transform, Stream input, System.Text.Encoding encodingForTransform)
		{
			// Rewinds because the caller's stream may already have been read.
			input.Seek(0, SeekOrigin.Begin);
			var reader = XmlReader.Create(input);
			var output = new MemoryStream();
			var writerSettings = new XmlWriterSettings
			{
				Encoding = encodingForTransform
			};

			// Disposing the writer leaves the MemoryStream open, since CloseOutput defaults to
			// false, so it can be rewound and returned. The stylesheet reaches Extensions through
			// the kontur:forms namespace.
			using(var writer = XmlWriter.Create(output, writerSettings))
			{
				var argList = new XsltArgumentList();
				argList.AddExtensionObject("kontur:forms", new Extensions());
				transform.Transform(reader, argList, writer);
				writer.Flush();
				output.Seek(0, SeekOrigin.Begin);
				return output;
			}
		}
	}
}
