/*
 * Archive names are "from_to_" plus a lowercase GUID and ".zip", with no prefix and no DC type or
 * transaction codes.
 */
namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class PfrFilenameGenerator : BaseOtpFilenameGenerator
	{
		public override string CreateArchiveFilename(string fromId, string toId, string dcType, string transactionType)
		{
			return string.Format("{0}_{1}", GetSenderRecipientFilenamePart(fromId, toId), CreateUniqueFilename(".zip"));
		}
	}
}
