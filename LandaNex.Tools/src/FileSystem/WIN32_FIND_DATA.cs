/*
 * Managed mirror of the Win32 WIN32_FIND_DATA structure for native file enumeration calls;
 * Sequential layout keeps field order identical to the native struct, and BestFitMapping false
 * stops ANSI best-fit character substitution.
 */
using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	[BestFitMapping(false)]
	internal struct WIN32_FIND_DATA
	{
		public readonly int dwFileAttributes; 
		public readonly int ftCreationTime_dwLowDateTime; 
		public readonly int ftCreationTime_dwHighDateTime; 
		public readonly int ftLastAccessTime_dwLowDateTime; 
		public readonly int ftLastAccessTime_dwHighDateTime; 
		public readonly int ftLastWriteTime_dwLowDateTime; 
		public readonly int ftLastWriteTime_dwHighDateTime; 
		/// <summary>
		/// The size is split into 32-bit halves: size = high * 2^32 + (uint)low, so high 1 and low
		/// 0 give 4294967296 bytes.
		/// </summary>
		public readonly int nFileSizeHigh;
		public readonly int nFileSizeLow;
		public readonly int dwReserved0; 
		public readonly int dwReserved1; 
		/// <summary>
		/// The 260 and 14 lengths match the fixed Win32 buffers for the full name and the short 8.3
		/// name.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public readonly string cFileName; 
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
		public readonly string cAlternateFileName;
	}
}
