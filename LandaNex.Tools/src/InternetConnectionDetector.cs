/*
 * Reports whether any network interface is up; it does not test internet reachability.
 */
using System.Net.NetworkInformation;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class InternetConnectionDetector : IInternetConnectionDetector
    {
        public bool IsNetworkAvailable { get { return NetworkInterface.GetIsNetworkAvailable(); } }
    }
}
