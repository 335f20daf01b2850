/*
 * Turns warrant XML into its representation form. The bytes are parsed and checked to be of type
 * Warrant, the ИдФайл prefix is rewritten, and the result is run through an XSLT compiled once in
 * the constructor from an embedded resource.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
	public class WarrantConverter : IWarrantConverter
	{
		public WarrantConverter(IXslTransformer xslTransformer) : this(xslTransformer, Properties.Resources.ToRepresentationWarrant)
		{
		}

		private WarrantConverter(IXslTransformer xslTransformer, string warrantToRepresentationXslt)
		{
			ToRepresentationWarrantXslt = xslTransformer.CreateTransform(warrantToRepresentationXslt);
		}

		public byte[] ToRepresentationWarrant(byte[] warrantContent)
		{
			var xmlDocument = new XmlDocument();
			try
			{
				using(var contentStream = new MemoryStream(warrantContent))
				{
					xmlDocument.Load(contentStream);
				}
				return ToRepresentationWarrant(xmlDocument);
			}
			catch(Exception e)
			{
				// Load, type and transform failures all leave as InvalidWarrantException; one
				// thrown by the inner method is wrapped a second time.
				throw new InvalidWarrantException(e);
			}
		}

		private byte[] ToRepresentationWarrant(XmlDocument input)
		{
			if(WarrantTypeResolver.GetWarrantType(input) != WarrantType.Warrant)
				throw new InvalidWarrantException();

			// When the attribute is absent, the document goes to the transform as it is.
			var idFileNode = input.SelectSingleNode("/Файл/@ИдФайл") as XmlAttribute;
			if(idFileNode != null)
				idFileNode.Value = FixIdFileForRepresentationWarrant(idFileNode.Value);
			using(var result = new MemoryStream())
			{
				using(var resultWriter = XmlWriter.Create(result, new XmlWriterSettings {Encoding = RussianEncodings.Enc1251}))
				{
					ToRepresentationWarrantXslt.Transform(input, null, resultWriter);
					result.Flush();
					return result.ToArray();
				}
			}
		}

		private static string FixIdFileForRepresentationWarrant(string idFile)
		{
			const int numberOfSymbolsInSourcePrefix = 8;
			const string resultPrefix = "ON_DOV";
			const string startPrefix = "NO_DOVER";

			if(!idFile.StartsWith(startPrefix))
				return idFile;
			// Example: NO_DOVERabc loses its eight-character prefix, leaving abc, and becomes
			// ON_DOVabc. An ИдФайл that starts any other way is returned unchanged.
			return resultPrefix + idFile.Substring(numberOfSymbolsInSourcePrefix);
		}

		private readonly XslCompiledTransform ToRepresentationWarrantXslt;
	}

	public class InvalidWarrantException : Exception
	{
		public InvalidWarrantException(Exception innerException) : base("Документ не является сообщением о доверенности", innerException)
		{
		}

		/// <summary>
		/// Passes a null inner exception, for content that parsed but is not a warrant.
		/// </summary>
		public InvalidWarrantException() : this(null)
		{
		}
	}
}
