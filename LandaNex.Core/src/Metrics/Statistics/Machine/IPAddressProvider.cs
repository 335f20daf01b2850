/*
 * Looks up the local host's addresses through DNS and returns an empty array instead of null or an
 * exception when the lookup fails.
 */
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public class IPAddressProvider : IIPAddressProvider
    {
        public IPAddress[] IPAddresses
        {
            get
            {
                try
                {
                    return Dns.GetHostAddresses(Dns.GetHostName()) ?? new IPAddress[0];
                }
                catch
                {
                    return new IPAddress[0];
                }
            }
        }
    }
}
