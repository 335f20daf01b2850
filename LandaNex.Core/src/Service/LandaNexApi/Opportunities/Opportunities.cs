using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    /// <summary>
    /// Per-account feature switches. Every flag is false unless the server sends the string "true"
    /// for it, except LandaNexPFRCanCheck, which is true when the server gives no data.
    /// </summary>
    public class Opportunities
    {
        public bool AccessRightsEnabled { get; set; }

        public bool StatSeparateSubdivisionOrgSelector { get; set; }
        /// <summary>
        /// Never null after conversion; the converter always fills it.
        /// </summary>
        [NotNull]
        public DecryptedContentOpportunity DecryptedContentOpportunity { get; set; }

        public bool QuestionnaireFormIsOn { get; set; }

        public bool LandaNexQuestionnaireForm2022On { get; set; }
        public bool LandaNexAllowToDeleteLocalDC { get; set; }

        /// <summary>
        /// Never null after conversion; the converter always creates it.
        /// </summary>
        [NotNull]
        public EdokOpportunities Edok { get; set; }
        public bool ShowKewebMassSendingAd { get; set; }
        public bool LandaNexPFRCanCheck { get; set; }

        public bool LandaNexAbonentApiRequestsOff { get; set; }
        public bool LandaNexEndOfSupportNotification { get; set; }
    }

    public class DecryptedContentOpportunity
    {
        public bool EnableDecryptedContents { get; set; }
        [NotNull]
        public HashSet<Guid> DecryptedContentsDisabledFor { get; set; }
    }

    public class EdokOpportunities
    {
        public bool EncryptionOnUserCertificateIsOn { get; set; }
    }
}
