/*
 * Checks that the MRI code found in a document matches the expected one and throws
 * WrongMriCodeException on a mismatch. The expected code is settingCode when it is non-empty,
 * otherwise ifnsCode. The check is skipped by a global setting, or by a form property when the
 * document code already equals ifnsCode.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class MriCodeChecker : IMriCodeChecker
    {
        public MriCodeChecker([NotNull] IKELiteCoreSettingsProvider settingsProvider, [NotNull] IFormsPropertiesExtractor formsPropertiesExtractor)
        {
            this.settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            this.formsPropertiesExtractor = formsPropertiesExtractor ?? throw new ArgumentNullException(nameof(formsPropertiesExtractor));
        }

        public void CheckMriCode(string ifnsCode, string mriCode, string settingCode, LandaNexDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));

            // The skip test runs before the null check on mriCode, so with IgnoreMriCodeCheck set
            // even an empty code passes.
            if(NeedToIgnoreCheck(ifnsCode, mriCode, document))
                return;
            if(string.IsNullOrEmpty(mriCode))
                throw new ArgumentNullException("mriCode", "Неверный код МРИ в документе.");
            if(string.IsNullOrEmpty(settingCode))
            {
                // Example: with settingCode empty, ifnsCode "7701" and mriCode "7702", this throws
                // with an empty expected code in the message; an mriCode of "7701" passes.
                if(mriCode != ifnsCode)
                    throw new WrongMriCodeException(string.Empty, mriCode);
            }
            else
            {
                if(mriCode != settingCode)
                    throw new WrongMriCodeException(settingCode, mriCode);
            }
        }

        private bool NeedToIgnoreCheck(string ifnsCode, string mriCode, LandaNexDocument document)
        {
            if(settingsProvider.Settings.IgnoreMriCodeCheck)
                return true;
            if(mriCode != ifnsCode)
                return false;
            // A missing property value counts as false, so the check goes ahead.
            return formsPropertiesExtractor.FindIgnoreMriCodeCheckProperty(document.Gfv).GetValueOrDefault();
        }

        private readonly IKELiteCoreSettingsProvider settingsProvider;
        private readonly IFormsPropertiesExtractor formsPropertiesExtractor;
    }
}
