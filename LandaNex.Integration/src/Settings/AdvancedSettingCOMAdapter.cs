/*
 * Wraps a core AdvancedSetting for COM. Timeout reads and writes pass straight through, so a
 * client's changes land in the wrapped settings instance.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Settings
{
    [Guid("912046C5-6C4B-4a91-BC87-EE4BD640AB0F")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class AdvancedSettingCOMAdapter : _AdvancedSetting
    {
        private readonly AdvancedSetting advancedSetting;

        private AdvancedSettingCOMAdapter(AdvancedSetting advancedSetting)
        {
            this.advancedSetting = advancedSetting;
        }

        public int Timeout
        {
            get { return advancedSetting.Timeout; }
            set { advancedSetting.Timeout = value; }
        }

        /// <summary>
        /// Returns null for a null setting, so ConnectionSettingCOMAdapter.Advanced yields null
        /// instead of an empty adapter.
        /// </summary>
        internal static AdvancedSettingCOMAdapter Create(AdvancedSetting advancedSetting)
        {
            return advancedSetting == null ? null : new AdvancedSettingCOMAdapter(advancedSetting);
        }
    }
}
