/*
 * Tries to find an Encoding from a byte order mark; input and result may be null.
 */
using System.Text;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Encodings
{
	public interface IUnicodeEncodingDetector
	{
		[CanBeNull]
		Encoding TryDetectUsingBOM([CanBeNull] byte[] content);
	}
}
