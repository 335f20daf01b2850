/*
 * Decides whether a parsed FNS document may be sent by looking up a per-form property keyed by the
 * document's Gfv. A missing property counts as allowed. A false property throws
 * ApplicationException with the configured message, or with a default message that includes the
 * Gfv when none is configured.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class FormatsFnsDocumentSendingPossibilityChecker : IFormatsFnsDocumentSendingPossibilityChecker
	{
		public FormatsFnsDocumentSendingPossibilityChecker([NotNull] IFormsPropertiesExtractor formsPropertiesExtractor)
		{
			this.formsPropertiesExtractor = formsPropertiesExtractor ?? throw new ArgumentNullException(nameof(formsPropertiesExtractor));
		}

		public void Check(LandaNexFnsDocument document)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));
			// Null from the extractor means no setting exists for this Gfv, so sending is allowed
			// by default.
			var enabled = formsPropertiesExtractor.FindPossibilitySendingProperty(document.Gfv) ?? true;
			if (!enabled)
				throw new ApplicationException(formsPropertiesExtractor.FindPossibilitySendingMessageProperty(document.Gfv)
				                               ?? string.Format("Отправка данной формы запрещена. (Gfv = {0})", document.Gfv));
		}

		private readonly IFormsPropertiesExtractor formsPropertiesExtractor;
	}
}
