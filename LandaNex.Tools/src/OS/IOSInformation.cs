/*
 * Read-only operating system details: platform, processor architecture code, caption, service
 * pack, version, two descriptive strings and SHA256 support.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.OS
{
	public interface IOSInformation
	{
		PlatformID Platform { get; }

		int ProcessorArchitecture { get; }

		string Caption { get; }

		string ServicePack { get; }

		Version Version { get; }

		string FullInformation { get; }

		string CoreInformation { get; }

		bool IsSupportSHA256 { get; }
	}
}
