/*
 * Exposes the automatic processing settings of two components as IAutoCoreSettings, each wrapping
 * its section of the core settings.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoCore;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoFns;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoIon;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public class AutoCoreSettingsProvider : IAutoCoreSettingsProvider
    {
        public AutoCoreSettingsProvider([NotNull] IKELiteCoreSettingsProvider settingsProvider)
        {
            this.settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        /// <summary>
        /// A new wrapper is built from the provider's current Settings on every read, so changes
        /// there show up on the next access.
        /// </summary>
        public IAutoCoreSettings Fns => new AutoFnsCoreSettings(settingsProvider.Settings.AutoFns);
        public IAutoCoreSettings Ion => new AutoIonCoreSettings(settingsProvider.Settings.AutoIon);

        private readonly IKELiteCoreSettingsProvider settingsProvider;
    }
}
