/*
 * Adjusts a non-null IDocument in place, since Fix returns nothing.
 */
using TelnoVik.Formats;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IDocumentFixer
	{
		void Fix([NotNull] IDocument document);
	}
}
