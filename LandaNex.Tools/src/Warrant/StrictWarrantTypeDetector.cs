/*
 * Decides whether a stream holds a warrant by building a document from it and mapping the
 * document's Gfv through WarrantTypeResolver. CanDetectWarrantType turns the result into a bool,
 * while GetWarrantType throws ArgumentException when no type is found.
 */
using System;
using System.IO;


using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
	public class StrictWarrantTypeDetector : IWarrantTypeDetector
	{
		public StrictWarrantTypeDetector([NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
		{
			this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException("landaNexDocumentsCreator");
		}

		public bool CanDetectWarrantType(Stream warrantContent)
		{
			return GetWarrantTypeSafety(warrantContent) != WarrantType.None;
		}

		public WarrantType GetWarrantType(Stream warrantContent)
		{
			WarrantType warrantType = GetWarrantTypeSafety(warrantContent);
			if(warrantType == WarrantType.None)
				throw new ArgumentException("Данное содержимое не является файлом установленного формата, содержащим информацию о доверенности.");
			return warrantType;
		}

		private WarrantType GetWarrantTypeSafety(Stream warrantContent)
		{
			try
			{
				return WarrantTypeResolver.GetWarrantType(
					landaNexDocumentsCreator.GetLandaNexDocument(warrantContent, new LandaNexInputProperties()).Gfv);
			}
			catch(Exception)
			{
				// Any exception from reading or parsing counts as no type, so a corrupt stream and
				// an unknown Gfv look the same to callers.
				return WarrantType.None;
			}
		}

		private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
	}
}
