/*
 * Declares one yes-or-no check on a document, which must be non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Xml
{
    public interface IInspectionXmlDocumentPatchingDetector
	{
		bool MustBePatched([NotNull] IDocument document);
	}
}
