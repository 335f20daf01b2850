/*
 * Static read-only accessors for help page links. Each accessor forwards to the matching entry of
 * HelpTopicLinks in localization settings loaded once into a static field. The class carries an
 * Obsolete mark, so every use of it produces a compiler warning and points callers to read the
 * localized links directly.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls
{
    [Obsolete("petrov. Этот класс нужно выпилить и в местах его использования получать значения напрямую из локализации")]
    public static class HelpTopics
    {
        /// <summary>
        /// Each property reads the link from the shared settings object on every access; the string
        /// itself is not cached here.
        /// </summary>
        public static string CheckReport { get { return localInformation.HelpTopicLinks.CheckReport; } }
        public static string CreateAccount { get { return localInformation.HelpTopicLinks.CreateAccount; } }
        public static string ErrorInformation { get { return localInformation.HelpTopicLinks.ErrorInformation; } }
        /// <summary>
        /// Names with the FAQ_ prefix map to the link entry without the prefix; FAQ_DNS, for
        /// example, reads HelpTopicLinks.DNS.
        /// </summary>
        public static string FAQ_CheckServiceNotAvalaible { get { return localInformation.HelpTopicLinks.CheckServiceNotAvalaible; } }
        public static string FAQ_LocalHost { get { return localInformation.HelpTopicLinks.LocalHost; } }
        public static string FAQ_NoAccount { get { return localInformation.HelpTopicLinks.NoAccount; } }
        public static string FAQ_ProxyAuthentication { get { return localInformation.HelpTopicLinks.ProxyAuthentication; } }
        public static string FAQ_WhatIsAttorney { get { return localInformation.HelpTopicLinks.WhatIsAttorney; } }
        public static string FAQ_WhatIsServerName { get { return localInformation.HelpTopicLinks.WhatIsServerName; } }
        public static string FAQ_WhatIsMRI { get { return localInformation.HelpTopicLinks.WhatIsMRI; } }
        public static string FAQ_WhatCertToChoose { get { return localInformation.HelpTopicLinks.WhatCertToChoose; } }
        public static string FAQ_WhySecondRegNumber { get { return localInformation.HelpTopicLinks.WhySecondRegNumber; } }
        public static string FAQ_DNS { get { return localInformation.HelpTopicLinks.DNS; } }
        public static string FAQ_SSL { get { return localInformation.HelpTopicLinks.SSL; } }
        public static string FAQ_TuningProxy { get { return localInformation.HelpTopicLinks.TuningProxy; } }
        public static string FAQ_WaitingTimeElapsed { get { return localInformation.HelpTopicLinks.WaitingTimeElapsed; } }
        /// <summary>
        /// Unprefixed names such as this one and OperatorsUsage use the same name as the link
        /// entry.
        /// </summary>
        public static string LandaNexWebEditorV1 { get { return localInformation.HelpTopicLinks.LandaNexWebEditorV1; } }
        /// <summary>
        /// Names with the WWW_ prefix also drop it; WWW_CertificateInvalid, for example, reads
        /// HelpTopicLinks.CertificateInvalid.
        /// </summary>
        public static string WWW_ObtainPersonalCertificate { get { return localInformation.HelpTopicLinks.ObtainPersonalCertificate; } }
        public static string WWW_InstallCertificateToRegistry { get { return localInformation.HelpTopicLinks.InstallCertificateToRegistry; } }
        public static string WWW_InstallPersonalCertificate { get { return localInformation.HelpTopicLinks.InstallPersonalCertificate; } }
        public static string WWW_CertificateInvalid { get { return localInformation.HelpTopicLinks.CertificateInvalid; } }
        public static string WWW_FnsReportAttachmentsErrors { get { return localInformation.HelpTopicLinks.FnsReportAttachmentsErrors; } }
        public static string WWW_WarrantErrorInstructions { get { return localInformation.HelpTopicLinks.WarrantErrorInstructions; } }
        public static string WWW_LandaNexUpdate { get { return localInformation.HelpTopicLinks.LandaNexUpdate; } }
        public static string WWW_PFRInspectionIsNotActive { get { return localInformation.HelpTopicLinks.PFRInspectionIsNotActive; } }
        public static string WWW_PfrPackageStructure { get { return localInformation.HelpTopicLinks.PfrPackageStructure; } }
        public static string WWW_NotUniqueFnsFilenames { get { return localInformation.HelpTopicLinks.NotUniqueFnsFilenames; } }
        public static string OperatorsUsage { get { return localInformation.HelpTopicLinks.OperatorsUsage; } }
        public static string WWW_NoSuitableOrganization { get { return localInformation.HelpTopicLinks.NoSuitableOrganization; } }
        public static string WWW_NoSuitablePfrOrganization { get { return localInformation.HelpTopicLinks.NoSuitablePfrOrganization; } }
        public static string WWW_EmbargoCeToExpress { get { return localInformation.HelpTopicLinks.EmbargoCeToExpress; } }
        public static string WWW_EmbargoExpressToStandart { get { return localInformation.HelpTopicLinks.EmbargoExpressToStandart; } }
        /// <summary>
        /// The settings load once, on the first use of the class. If the provider throws, the
        /// runtime raises TypeInitializationException, and every later access to the class fails
        /// the same way.
        /// </summary>
        private static readonly LocalInformation.LocalInformation localInformation = new LocalInformation.LocalInformationProvider().Settings;
    }
}
