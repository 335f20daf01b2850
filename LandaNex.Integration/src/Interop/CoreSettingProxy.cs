/*
 * Gives COM clients an entry point to connection settings. It has no state, and ConnectionSettings
 * builds a new ConnectionSettingsProxy on each read; that proxy holds no state either.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [Guid("4EDEB5E3-B911-439c-8727-241F5D236E12")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class CoreSettingProxy : _CoreSettingProxy
    {
        private CoreSettingProxy()
        {
        }

        internal static CoreSettingProxy Create()
        {
            return new CoreSettingProxy();
        }

        public ConnectionSettingsProxy ConnectionSettings
        {
            get { return ConnectionSettingsProxy.Create(); }
        }
    }
}
