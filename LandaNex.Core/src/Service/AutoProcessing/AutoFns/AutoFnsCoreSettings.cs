/*
 * Supplies the automatic FNS inbox and exchange settings, each enabled only while a shared flag is
 * on and its own setting is enabled.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoFns
{
    public class AutoFnsCoreSettings : IAutoCoreSettings
    {
        public AutoFnsCoreSettings(AutoFnsSettings autoFnsSettings)
        {
            this.autoFnsSettings = autoFnsSettings;
        }

        public void Disable()
        {
            enabledInternal = false;
        }

        public DirectorySettings Inbox
        {
            get { return new DirectorySettings(IsEnabled() && autoFnsSettings.Inbox.Enabled, autoFnsSettings.Inbox.Path); }
        }

        /// <summary>
        /// Also requires the licence to list the AutoFNS feature.
        /// </summary>
        public bool IsEnabled(ILicenceInfo licenceInfo)
        {
            return IsEnabled() && licenceInfo.LicencedFeatures.Contains(LicencedFeature.AutoFNS);
        }

        public ExchangeSettings Exchange
        {
            get { return new ExchangeSettings(IsEnabled() && autoFnsSettings.ExchangeSettings.Enabled, autoFnsSettings.ExchangeSettings.Interval); }
        }

        private bool IsEnabled()
        {
            return enabledInternal;
        }

        private readonly AutoFnsSettings autoFnsSettings;
        /// <summary>
        /// Static, so Disable on any instance turns off Inbox, Exchange and IsEnabled for every
        /// instance, and nothing here sets the flag back to true.
        /// </summary>
        private static bool enabledInternal = true;
    }
}
