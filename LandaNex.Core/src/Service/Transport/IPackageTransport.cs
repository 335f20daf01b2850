/*
 * Exchanges a channel package with the server for an account and subject. The result may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public interface IPackageTransport
    {
        [CanBeNull]
        Package Exchange(IServerAccount account, Subject self, Package package);
    }
}
