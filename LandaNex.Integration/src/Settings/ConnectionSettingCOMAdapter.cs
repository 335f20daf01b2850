/*
 * Gives COM clients the core's current connection settings. Each instance captures
 * LandaNexCoreSettingsProvider.Instance.Settings when it is constructed and wraps its Proxy and
 * Advanced parts in new adapters on each read.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("6BB63E07-62BC-4617-93B3-06753C2FDD20")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    public class ConnectionSettingCOMAdapter : _ConnectionSetting
    {
        private readonly IConnectionSetting internalConnectionSetting = LandaNexCoreSettingsProvider.Instance.Settings;

        public bool IsDifferenceCritical(_ConnectionSetting connectionSetting)
        {
            var coreConnectionSetting = (ConnectionSettingCOMAdapter)connectionSetting;
            // Only the proxy part decides whether two settings differ critically; differences in
            // Advanced are ignored. The argument must be a ConnectionSettingCOMAdapter, or the
            // cast throws.
            return !internalConnectionSetting.Proxy.Equals(coreConnectionSetting.internalConnectionSetting.Proxy);
        }

        public _ProxySetting Proxy
        {
            get { return ProxySettingCOMAdapter.Create(internalConnectionSetting.Proxy); }
        }

        public _AdvancedSetting Advanced
        {
            get { return AdvancedSettingCOMAdapter.Create(internalConnectionSetting.Advanced); }
        }
    }
}
