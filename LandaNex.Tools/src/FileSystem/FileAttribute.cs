namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
	/// <summary>
	/// Bits of WIN32_FIND_DATA.dwFileAttributes.
	/// </summary>
	internal static class FileAttribute
	{
		public const int Directory = 0x10;
	}
}
