/*
 * Converts a non-null TaxPayer from the formats library into a non-null LandaNexTaxPayer.
 */
using JetBrains.Annotations;

using TelnoVik.Formats;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
	public interface ITaxPayerConverter
	{
		[NotNull]
		LandaNexTaxPayer ToLandaNexTaxPayer([NotNull] TaxPayer taxPayer);
	}
}
