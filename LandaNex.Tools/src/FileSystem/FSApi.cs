using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
	/// <summary>
	/// The kernel32 file search functions, declared as Windows declares them, and the errors they report.
	/// </summary>
	internal static class FSApi
	{
		public const int ERROR_FILE_NOT_FOUND = 2;
		public const int ERROR_PATH_NOT_FOUND = 3;
		public const int ERROR_ACCESS_DENIED = 5;
		public const int ERROR_NO_MORE_FILES = 18;

		public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		public static extern IntPtr FindFirstFile(string fileName, ref WIN32_FIND_DATA data);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FindNextFile(IntPtr hFindFile, ref WIN32_FIND_DATA data);

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool FindClose(IntPtr handle);

		/// <summary>
		/// Throws the IO exception that matches the Windows error code for the path.
		/// </summary>
		public static void WinIOError(int errorCode, string path)
		{
			var message = new Win32Exception(errorCode).Message + " '" + path + "'";
			switch(errorCode)
			{
			case ERROR_FILE_NOT_FOUND:
				throw new FileNotFoundException(message, path);
			case ERROR_PATH_NOT_FOUND:
				throw new DirectoryNotFoundException(message);
			case ERROR_ACCESS_DENIED:
				throw new UnauthorizedAccessException(message);
			default:
				throw new IOException(message, errorCode);
			}
		}
	}
}
