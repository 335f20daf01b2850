/*
 * Contract for LandaNexForm lookups keyed by GFV, by GF or by stream content; every result is
 * marked non-null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public interface IKELiteFormGetter
	{
		[NotNull]
		LandaNexForm GetFormForGFV(int gfv);

		[NotNull]
		LandaNexForm GetFormForGF(int gf);

		[NotNull]
		LandaNexForm GetForm(int gfv);

		[NotNull]
		LandaNexForm GetForm([NotNull] System.IO.Stream content);
	}
}
