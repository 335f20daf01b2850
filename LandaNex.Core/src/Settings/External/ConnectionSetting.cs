/*
 * Read-only IConnectionSetting that exposes the proxy and advanced settings given to its
 * constructor.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Settings.External
{
    public class ConnectionSetting : IConnectionSetting
    {
        public ConnectionSetting(ProxySetting proxy, AdvancedSetting advanced)
        {
            Proxy = proxy;
            Advanced = advanced;
        }

        public ProxySetting Proxy { get; }

        public AdvancedSetting Advanced { get; }
    }
}
