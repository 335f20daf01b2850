/*
 * Exposes a never-null array of IPAddress values for machine statistics.
 */
using System.Net;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public interface IIPAddressProvider
    {
        [NotNull]
        IPAddress[] IPAddresses { get;}
    }
}
