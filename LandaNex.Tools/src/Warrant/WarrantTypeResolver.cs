/*
 * Maps warrant content to a WarrantType in one of two ways. It can read the КНД attribute of
 * /Файл/Документ, reached from bytes, IData, a stream or an XmlDocument, or it can use a gfv
 * number. Each path ends in a switch where an unmatched or null value gives None.
 */
using System.IO;
using System.Xml;

using LandaNex.Common.Tools.IO;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
	public static class WarrantTypeResolver
	{
		public static WarrantType GetWarrantType(byte[] warrantInfoContent)
		{
			return GetWarrantType(new MemoryData(warrantInfoContent));
		}

		public static WarrantType GetWarrantType(IData warrantInfoContent)
		{
			// The stream taken from the content is disposed once the КНД value has been read.
			using(Stream stream = warrantInfoContent.GetStream())
				return GetWarrantType(stream);
		}

		public static WarrantType GetWarrantType(XmlDocument warrantXmlDocument)
		{
			var kndAttribute = warrantXmlDocument.SelectSingleNode("/Файл/Документ/@КНД") as XmlAttribute;
			return GetWarrantType(kndAttribute?.Value);
		}

		public static WarrantType GetWarrantType(Stream stream)
		{
			var xmlElementReader = new XmlElementReader(stream);
			string kndValue = xmlElementReader.FindValue("/Файл/Документ", "КНД");
			return GetWarrantType(kndValue);
		}

		public static WarrantType GetWarrantTypeSafely(TelnoVik.GARLENOR.Core.IFile file)
		{
			try
			{
				return GetWarrantType(new FileData(file));
			}
			catch
			{
				// The bare catch turns any exception, whether from reading the file or its XML,
				// into None.
				return WarrantType.None;
			}
		}

		public static WarrantType GetWarrantType([CanBeNull] string knd)
		{
			switch(knd)
			{
			case WarrantKnd:
				return WarrantType.Warrant;
			case RepresentationWarrantKnd:
				return WarrantType.Representation;
			default:
				return WarrantType.None;
			}
		}

		public static WarrantType GetWarrantType(int gfv)
		{
			switch(gfv)
			{
			case WarrantGfv:
				return WarrantType.Warrant;
			case RepresentationWarrantGfv:
				return WarrantType.Representation;
			default:
				return WarrantType.None;
			}
		}

		/// <summary>
		/// Matching is exact and ordinal, so a КНД with surrounding spaces gives None.
		/// </summary>
		private const string WarrantKnd = "1166005";
		private const string RepresentationWarrantKnd = "1167005";
		private const int WarrantGfv = 1500101;
		private const int RepresentationWarrantGfv = 1500201;
	}
}
