/*
 * Converts a Form from the external forms classification library into a LandaNexForm; neither the
 * argument nor the result may be null.
 */
using JetBrains.Annotations;

using Kontur.FormsClassification;

using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification.Converters
{
	public interface IFormConverter
	{
		[NotNull]
		LandaNexForm ToLandaNexForm([NotNull] Form form);
	}
}
