/*
 * Encodes and decodes stored passwords; Decode takes a non-null defaultValue and must return a
 * non-null string.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Security
{
	public interface IPasswordStoreService
	{
		[NotNull]
		string Decode([CanBeNull] string passwordData, [NotNull] string defaultValue);

		[NotNull]
		string Encode([CanBeNull] string password);
	}
}
