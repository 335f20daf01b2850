/*
 * Maps the server's string key/value feature flags onto the typed Opportunities object. Each
 * boolean property is read by its key through the boolean getter, and the decrypted-content
 * settings come from their own getter. The Edok flag is placed in a nested object. A missing DTO
 * or dictionary is replaced by a fixed default before any flag is read, so Convert(null) returns a
 * complete object.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public class OpportunitiesConverter : IOpportunitiesConverter
    {
        public OpportunitiesConverter([NotNull] IBooleanOpportunityGetter booleanOpportunityGetter, [NotNull] IDecryptedContentOpportunityGetter decryptedContentOpportunityGetter)
        {
            this.booleanOpportunityGetter = booleanOpportunityGetter ?? throw new ArgumentNullException(nameof(booleanOpportunityGetter));
            this.decryptedContentOpportunityGetter = decryptedContentOpportunityGetter ?? throw new ArgumentNullException(nameof(decryptedContentOpportunityGetter));
        }

        /// <summary>
        /// An empty but non-null dictionary is not replaced, so in that case LandaNexPFRCanCheck
        /// also comes out false.
        /// </summary>
        public Opportunities Convert(OpportunitiesDTO dto)
        {
            // With no DTO or a null dictionary, the dictionary used holds only LandaNexPFRCanCheck
            // = "true". That flag then comes out true, every other flag false, and the
            // disabled-for set empty. OpportunitiesProvider.GetOrEmpty relies on this by passing
            // null.
            if(dto?.Opportunities is null)
            {
                dto = new OpportunitiesDTO
                    {
                        Opportunities = new Dictionary<string, string> {{"LandaNexPFRCanCheck", "true"}},
                    };
            }

            // Server key names differ from some property names: ShowKewebMassSendingAd reads
            // "LandanexShowKewebMassSendingAd", and the Edok flag reads the dotted key
            // "Edok.EncryptionOnUserCertificateIsOn". Renaming a property must keep its key.
            var opportunities = new Opportunities
                {
                    AccessRightsEnabled = booleanOpportunityGetter.Get(dto, "AccessRightsEnabled"),
                    StatSeparateSubdivisionOrgSelector = booleanOpportunityGetter.Get(dto, "StatSeparateSubdivisionOrgSelector"),
                    DecryptedContentOpportunity = decryptedContentOpportunityGetter.GetFrom(dto),
                    QuestionnaireFormIsOn = booleanOpportunityGetter.Get(dto, "QuestionnaireFormIsOn"),
                    LandaNexQuestionnaireForm2022On = booleanOpportunityGetter.Get(dto, "LandaNexQuestionnaireForm2022On"),
                    Edok = new EdokOpportunities
                        {
                            EncryptionOnUserCertificateIsOn = booleanOpportunityGetter.Get(dto, "Edok.EncryptionOnUserCertificateIsOn"),
                        },
                    LandaNexAllowToDeleteLocalDC = booleanOpportunityGetter.Get(dto, "LandaNexAllowToDeleteLocalDC"),
                    ShowKewebMassSendingAd = booleanOpportunityGetter.Get(dto, "LandanexShowKewebMassSendingAd"),
                    LandaNexPFRCanCheck = booleanOpportunityGetter.Get(dto, "LandaNexPFRCanCheck"),
                    LandaNexAbonentApiRequestsOff = booleanOpportunityGetter.Get(dto, "LandaNexAbonentApiRequestsOff"),
                    LandaNexEndOfSupportNotification = booleanOpportunityGetter.Get(dto, "LandaNexEndOfSupportNotification"),
                };
            return opportunities;
        }

        private readonly IBooleanOpportunityGetter booleanOpportunityGetter;
        private readonly IDecryptedContentOpportunityGetter decryptedContentOpportunityGetter;
    }
}
