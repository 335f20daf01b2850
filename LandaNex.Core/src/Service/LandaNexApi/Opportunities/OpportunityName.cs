/*
 * Holds the string keys used to look up opportunities, grouped into Adjustment names and nested
 * Setting names so callers avoid repeating literals.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public static class OpportunityName
    {
        /// <summary>
        /// Each constant's value equals its own identifier, so renaming a constant alone keeps
        /// lookups unchanged, while editing the string changes which opportunity is read.
        /// </summary>
        public static class Adjustment
        {
            public const string AccessRightsEnabled = "AccessRightsEnabled";
            public const string StatSeparateSubdivisionOrgSelector = "StatSeparateSubdivisionOrgSelector";
            public const string EnableDecryptedContents = "EnableDecryptedContents";
            public const string DecryptedContentsDisabledFor = "DecryptedContentsDisabledFor";
            public const string QuestionnaireFormIsOn = "QuestionnaireFormIsOn";
            public const string LandaNexQuestionnaireForm2022On = "LandaNexQuestionnaireForm2022On";
            public const string LandaNexAllowToDeleteLocalDC = "LandaNexAllowToDeleteLocalDC";
            public const string LandanexShowKewebMassSendingAd = "LandanexShowKewebMassSendingAd";
            public const string LandaNexPFRCanCheck = "LandaNexPFRCanCheck";
            public const string LandaNexAbonentApiRequestsOff = "LandaNexAbonentApiRequestsOff";
            public const string LandaNexEndOfSupportNotification = "LandaNexEndOfSupportNotification";
        }

        public static class Setting
        {
            public static class Edok
            {
                /// <summary>
                /// Unlike the Adjustment keys, this value carries an Edok. prefix that mirrors its
                /// nesting, so the key is not just the constant name.
                /// </summary>
                public const string EncryptionOnUserCertificateIsOn = "Edok.EncryptionOnUserCertificateIsOn";
            }
        }
    }
}
