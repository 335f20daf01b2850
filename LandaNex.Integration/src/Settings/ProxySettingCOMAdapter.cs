/*
 * Wraps a core ProxySetting for COM with pass-through properties. Every setter writes into the
 * wrapped object, so a client that edits the adapter returned by ConnectionSettingCOMAdapter.Proxy
 * changes the settings object that adapter read from. The adapter keeps no copy, so reads show the
 * object's current state.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("516D2C16-B852-4244-8EC4-6956031984BE")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class ProxySettingCOMAdapter : _ProxySetting
    {
        private readonly ProxySetting proxySetting;

        private ProxySettingCOMAdapter(ProxySetting proxySetting)
        {
            this.proxySetting = proxySetting;
        }

        public ProxySetting.ProxySettingMode Mode
        {
            get { return proxySetting.Mode; }
            set { proxySetting.Mode = value; }
        }

        public string Address
        {
            get { return proxySetting.Address; }
            set { proxySetting.Address = value; }
        }

        public int Port
        {
            get { return proxySetting.Port; }
            set { proxySetting.Port = value; }
        }

        public string Username
        {
            get { return proxySetting.Username; }
            set { proxySetting.Username = value; }
        }

        public string Password
        {
            get { return proxySetting.Password; }
            set { proxySetting.Password = value; }
        }

        /// <summary>
        /// A null setting gives a null adapter, so callers must check the result before use.
        /// </summary>
        internal static ProxySettingCOMAdapter Create(ProxySetting proxySetting)
        {
            return proxySetting == null ? null : new ProxySettingCOMAdapter(proxySetting);
        }
    }
}
