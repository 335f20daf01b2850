/*
 * Gathers machine and process facts: the CPU name and total installed RAM through WMI queries, and
 * a snapshot of the current process's memory counters. WMI lookups go through GetWMIValuesSafely,
 * which turns any failure into an empty array, so callers get an empty name or zero RAM instead of
 * an exception. MemoryUsage copies the counters from a Process once and formats them either as
 * labelled sizes or as raw byte counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class SystemInformation
{
	public static string GetCPUName()
	{
		// Only the first Win32_Processor instance is used, and the names of any others are
		// ignored. Replace deletes each pair of adjacent spaces, so a run of two spaces vanishes
		// and a run of three leaves one.
		var values = GetWMIValuesSafely("Win32_Processor", "Name");
		if(values.Length == 0)
			return "";
		return values[0].Replace("  ", "");
	}

	[NotNull]
	public static MemoryUsage GetCurrentProcessMemoryUsage()
	{
		return new MemoryUsage(Process.GetCurrentProcess());
	}

	public static double GetRAMMbytes()
	{
		var values = GetWMIValuesSafely("Win32_PhysicalMemory", "Capacity");
		// Sums the Capacity of every memory module, in bytes, and divides by 1024 twice to give
		// megabytes: two modules of 8589934592 bytes give 17179869184 / 1048576 = 16384. A failed
		// query yields an empty array and hence 0.
		double result = 0;
		foreach(var c in values)
			result += Convert.ToDouble(c);
		return result / 1024 / 1024;
	}

	private static string[] GetWMIValuesSafely(string wmiTarget, string propertyName)
	{
		try
		{
			return GetWMIValues(wmiTarget, propertyName);
		}
		catch
		{
			return new string[0];
		}
	}

	private static string[] GetWMIValues(string wmiTarget, string propertyName)
	{
		// The query text is built by plain concatenation, for example "select Name from
		// Win32_Processor".
		var searcher = new ManagementObjectSearcher("select " + propertyName + " from " + wmiTarget);
		var values = new List<string>();
		foreach(ManagementObject queryObj in searcher.Get())
		{
			// A null property value throws here, and GetWMIValuesSafely then discards the values
			// already collected and returns an empty array.
			var value = queryObj[propertyName].ToString();
			values.Add(value);
		}
		return values.ToArray();
	}

	/// <summary>
	/// // в байтах
	/// </summary>
	public struct MemoryUsage
	{
		/// <summary>
		/// Reads every counter from the process in one go; the two working-set limits go through
		/// WorkingSetLimit so that an unsupported limit does not abort the snapshot.
		/// </summary>
		public MemoryUsage([NotNull] Process process)
			: this(WorkingSetLimit(() => process.MaxWorkingSet), WorkingSetLimit(() => process.MinWorkingSet), process.NonpagedSystemMemorySize64, process.PagedMemorySize64,
				process.PagedSystemMemorySize64, process.PeakPagedMemorySize64, process.PeakVirtualMemorySize64, process.PeakWorkingSet64,
				process.PrivateMemorySize64, process.VirtualMemorySize64, process.WorkingSet64)
		{
		}

		/// <summary>
		/// Zero where the system keeps no working-set limits (Mono on Linux throws Win32Exception for them).
		/// </summary>
		private static long WorkingSetLimit(Func<IntPtr> limit)
		{
			try
			{
				return limit().ToInt64();
			}
			catch(System.ComponentModel.Win32Exception)
			{
				return 0;
			}
		}

		private MemoryUsage(long maxWorkingSet, long minWorkingSet, long nonpagedSystemMemorySize64, long pagedMemorySize64, long pagedSystemMemorySize64,
			long peakPagedMemorySize64, long peakVirtualMemorySize64, long peakWorkingSet64, long privateMemorySize64, long virtualMemorySize64, long workingSet64)
		{
			MaxWorkingSet = maxWorkingSet;
			MinWorkingSet = minWorkingSet;
			WorkingSet64 = workingSet64;
			PeakWorkingSet64 = peakWorkingSet64;
			VirtualMemorySize64 = virtualMemorySize64;
			PeakVirtualMemorySize64 = peakVirtualMemorySize64;
			NonpagedSystemMemorySize64 = nonpagedSystemMemorySize64;
			PagedSystemMemorySize64 = pagedSystemMemorySize64;
			PagedMemorySize64 = pagedMemorySize64;
			PeakPagedMemorySize64 = peakPagedMemorySize64;
			PrivateMemorySize64 = privateMemorySize64;
		}

		public override string ToString()
		{
			// The default mode 0x07 (VirtualMemory, SystemMemory, PrivateSet) also matches
			// PagedMemory, whose value 0x03 is the first two bits. The working-set section is
			// added for every mode, so the default output has all five sections.
			return ToString(ToStringConversionMode.VirtualMemory | ToStringConversionMode.SystemMemory | ToStringConversionMode.PrivateSet);
		}

		public string ToString([NotNull] ToStringConversionMode mode)
		{
			return ToString(mode, "\n");
		}

		public string ToString([NotNull] ToStringConversionMode mode, [CanBeNull] string delimiter)
		{
			// OnlyValues gives the byte counts alone, in field order, with no labels and no other section.
			if((mode & ToStringConversionMode.OnlyValues) == ToStringConversionMode.OnlyValues)
				return string.Join(delimiter, MaxWorkingSet, MinWorkingSet, NonpagedSystemMemorySize64, PagedMemorySize64, PagedSystemMemorySize64,
					PeakPagedMemorySize64, PeakVirtualMemorySize64, PeakWorkingSet64, PrivateMemorySize64, VirtualMemorySize64, WorkingSet64);

			// Each appended section starts with the delimiter, so the result begins with it; a
			// null delimiter concatenates as an empty string and the sections run together.
			var sb = new StringBuilder();

			// WorkingSet is 0, so this mask test is true for every mode and the working-set line
			// is always written.
			if(((mode & ToStringConversionMode.WorkingSet) == 0))
				sb.Append(delimiter + "Рабочий набор: " + FileSizeTransformer.FileSizeToString(WorkingSet64) + " (от " + FileSizeTransformer.FileSizeToString(MinWorkingSet) + " до " + FileSizeTransformer.FileSizeToString(MaxWorkingSet) + "), пиковый: " + FileSizeTransformer.FileSizeToString(PeakWorkingSet64));

			if((mode & ToStringConversionMode.VirtualMemory) == ToStringConversionMode.VirtualMemory)
				sb.Append(delimiter + "Виртуальная память: " + FileSizeTransformer.FileSizeToString(VirtualMemorySize64) + ", пиковая " + FileSizeTransformer.FileSizeToString(PeakVirtualMemorySize64));

			if((mode & ToStringConversionMode.SystemMemory) == ToStringConversionMode.SystemMemory)
				sb.Append(delimiter + "Системная память: " + FileSizeTransformer.FileSizeToString(PagedSystemMemorySize64) + " (paged), " + FileSizeTransformer.FileSizeToString(NonpagedSystemMemorySize64) + " (nonpaged)");

			// PagedMemory is 0x03, so this test passes whenever both VirtualMemory and
			// SystemMemory are set.
			if((mode & ToStringConversionMode.PagedMemory) == ToStringConversionMode.PagedMemory)
				sb.Append(delimiter + "Память (paged): " + FileSizeTransformer.FileSizeToString(PagedMemorySize64) + ", пиковая " + FileSizeTransformer.FileSizeToString(PeakPagedMemorySize64) + " (paged)");

			if((mode & ToStringConversionMode.PrivateSet) == ToStringConversionMode.PrivateSet)
				sb.Append(delimiter + "Частный рабочий набор: " + FileSizeTransformer.FileSizeToString(PrivateMemorySize64));

			return sb.ToString();
		}

		/// <summary>
		/// Bits are combined with OR, and OnlyValues wins over all others. Example: PagedMemory
		/// alone (0x03) prints the working set, virtual, system and paged sections, but not the
		/// private set.
		/// </summary>
		[Flags]
		public enum ToStringConversionMode
		{
			WorkingSet = 0x00,
			VirtualMemory = 0x01,
			SystemMemory = 0x02,
			PagedMemory = 0x03,
			PrivateSet = 0x04,
			OnlyValues = 0x08
		}

		public readonly long MaxWorkingSet;
		public readonly long MinWorkingSet;
		public readonly long NonpagedSystemMemorySize64;
		public readonly long PagedMemorySize64;
		public readonly long PagedSystemMemorySize64;
		public readonly long PeakPagedMemorySize64;
		public readonly long PeakVirtualMemorySize64;
		public readonly long PeakWorkingSet64;
		public readonly long PrivateMemorySize64;
		public readonly long VirtualMemorySize64;
		public readonly long WorkingSet64;
	}
}
