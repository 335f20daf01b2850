/*
 * Transforms a document without the caller supplying a stylesheet. It may return null instead of a
 * result.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
	public interface IDocumentXsltSmartTransformer
	{
		[CanBeNull]
		XsltTransformationResult Transform([NotNull] IDocument document);
	}
}
