/*
 * Gives every file a unique name: the GUID in braced, hyphenated, uppercase form plus ".xml",
 * ".bin" or ".tar"; archive naming ignores its arguments.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class Format3FilenameGenerator : BaseFilenameGenerator
	{
		public override string CreatePackageDescriptionFilename()
		{
			return CreateUniqueFilename(".xml");
		}

		public override string CreateDocumentFilename()
		{
			return CreateUniqueFilename(".bin");
		}

		public override string CreateArchiveFilename(string fromId, string toId, string dcType, string transactionType)
		{
			return CreateUniqueFilename(".tar");
		}

		protected override string ConvertGuidToString(Guid guid)
		{
			return guid.ToString("B").ToUpper(CultureInfo.InvariantCulture);
		}
	}
}
