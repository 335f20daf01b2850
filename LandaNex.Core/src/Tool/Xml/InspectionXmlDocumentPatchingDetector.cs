/*
 * Decides whether a document must be patched. Only documents with XML content whose runtime type
 * is exactly one of the five listed Fns534 document classes qualify.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

using Fns534 = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Xml
{
	public class InspectionXmlDocumentPatchingDetector : IInspectionXmlDocumentPatchingDetector
	{
		public bool MustBePatched([NotNull] IDocument document)
		{
			if(document == null) throw new ArgumentNullException("document");

			if(document.ContentType != ContentType.Xml)
				return false;

			// GetType gives the exact runtime type, so a subclass of a listed type does not match.
			return suitableDocumentTypes.Contains(document.GetType());
		}

		private readonly ISet<Type> suitableDocumentTypes = new HashSet<Type>
		{
			typeof(Fns534.DeliveryNotificationDocument),
			typeof(Fns534.AcceptanceResultPositiveDocument),
			typeof(Fns534.AcceptanceResultNegativeDocument),
			typeof(Fns534.ProcessingResultPositiveDocument),
			typeof(Fns534.ProcessingResultNegativeDocument),
		};
	}
}
