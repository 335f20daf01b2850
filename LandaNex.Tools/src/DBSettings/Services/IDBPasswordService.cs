/*
 * Encodes and decodes database passwords; both methods accept null input yet must return a
 * non-null string.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Services
{
	public interface IDBPasswordService
	{
		[NotNull]
		string Decode([CanBeNull] string passwordData);

		[NotNull]
		string Encode([CanBeNull] string password);
	}
}
