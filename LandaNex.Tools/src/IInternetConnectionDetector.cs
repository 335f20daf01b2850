/*
 * Reports through one read-only property whether a network is currently available.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
	public interface IInternetConnectionDetector
	{
		bool IsNetworkAvailable { get; }
	}
}
