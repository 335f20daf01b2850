/*
 * Pairs the id of a checked document with its check status as two read-only strings.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class DocumentCheckResult
	{
		public DocumentCheckResult([NotNull] string checkedDocumentId, [NotNull] string checkStatus)
		{
			CheckedDocumentId = checkedDocumentId;
			CheckStatus = checkStatus;
		}

		[NotNull]
		public string CheckedDocumentId { get; private set; }

		[NotNull]
		public string CheckStatus { get; private set; }
	}
}
