/*
 * Serializes stream content to a non-null byte array; the mri string may be null.
 */
using System.IO;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IFormatsDocumentSerializer
	{
		[NotNull]
		byte[] GetSerialized([NotNull] Stream stream, [CanBeNull] string mri);
	}
}
