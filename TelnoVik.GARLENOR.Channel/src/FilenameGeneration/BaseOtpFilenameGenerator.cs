/*
 * Shared naming for the Otp generators: a fixed description filename, document names made of
 * lowercase 32-hex GUIDs with ".bin", and an underscore-joined sender and recipient part.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public abstract class BaseOtpFilenameGenerator : BaseFilenameGenerator
	{
		public override string CreatePackageDescriptionFilename()
		{
			return "packageDescription.xml";
		}

		public override string CreateDocumentFilename()
		{
			return CreateUniqueFilename(".bin");
		}

		protected override string ConvertGuidToString(Guid guid)
		{
			return guid.ToString("N").ToLower(CultureInfo.InvariantCulture);
		}

		protected static string GetSenderRecipientFilenamePart(string fromId, string toId)
		{
			return string.Format("{0}_{1}", fromId, toId);
		}
	}
}
