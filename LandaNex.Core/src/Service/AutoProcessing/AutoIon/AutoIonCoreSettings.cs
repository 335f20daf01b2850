/*
 * Gives AutoION its inbox and exchange settings, each flagged as enabled or disabled. A feature
 * counts as enabled only when the configured setting is on and no caller has invoked Disable. When
 * a licence is supplied, it must also list the AutoION feature.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoIon
{
    public class AutoIonCoreSettings : IAutoCoreSettings
    {
        public AutoIonCoreSettings(AutoIonSettings autoIonSettings)
        {
            this.autoIonSettings = autoIonSettings;
        }

        public void Disable()
        {
            enabledInternal = false;
        }

        private bool IsEnabled()
        {
            return enabledInternal && autoIonSettings.Enabled;
        }

        public DirectorySettings Inbox
        {
            get { return new DirectorySettings(IsEnabled(), autoIonSettings.InboxPath); }
        }

        public bool IsEnabled(ILicenceInfo licenceInfo)
        {
            return IsEnabled() && licenceInfo.LicencedFeatures.Contains(LicencedFeature.AutoION);
        }

        public ExchangeSettings Exchange
        {
            get { return new ExchangeSettings(IsEnabled(), autoIonSettings.ExchangeInterval); }
        }

        /// <summary>
        /// This field is static, so calling Disable on any instance turns the feature off for every
        /// instance in the process. No shown code sets it back to true.
        /// </summary>
        private static bool enabledInternal = true;
        private readonly AutoIonSettings autoIonSettings;
    }
}
