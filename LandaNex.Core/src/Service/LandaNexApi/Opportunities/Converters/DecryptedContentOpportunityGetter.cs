/*
 * Builds the decrypted-content settings from an opportunities DTO. The on/off switch is read
 * through the boolean getter under "EnableDecryptedContents". The excluded ids come from the
 * separate key "DecryptedContentsDisabledFor", whose value holds Guids separated by commas or
 * semicolons.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public class DecryptedContentOpportunityGetter : IDecryptedContentOpportunityGetter
    {
        public DecryptedContentOpportunityGetter([NotNull] IBooleanOpportunityGetter booleanOpportunityGetter)
        {
            this.booleanOpportunityGetter = booleanOpportunityGetter ?? throw new ArgumentNullException(nameof(booleanOpportunityGetter));
        }

        /// <summary>
        /// These checks come first because GetDecryptedContentsDisabledForSet reads
        /// dto.Opportunities directly and does no null checks of its own.
        /// </summary>
        public DecryptedContentOpportunity GetFrom(OpportunitiesDTO dto)
        {
            if(dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if(dto.Opportunities is null)
            {
                throw new ArgumentException($"{nameof(dto.Opportunities)} in {nameof(dto)} can not be null");
            }

            return new DecryptedContentOpportunity
                {
                    EnableDecryptedContents = booleanOpportunityGetter.Get(dto, "EnableDecryptedContents"),
                    DecryptedContentsDisabledFor = GetDecryptedContentsDisabledForSet(dto),
                };
        }

        /// <summary>
        /// Parts that fail Guid.TryParse are dropped without error, and repeated ids collapse into
        /// one entry of the set.
        /// </summary>
        private HashSet<Guid> GetDecryptedContentsDisabledForSet(OpportunitiesDTO dto)
        {
            // A missing key or a blank value gives an empty set rather than null, which keeps the
            // NotNull DecryptedContentsDisabledFor property filled.
            if(!dto.Opportunities.TryGetValue("DecryptedContentsDisabledFor", out var decryptedContentsDisabledFor))
                return new HashSet<Guid>();
            if(string.IsNullOrWhiteSpace(decryptedContentsDisabledFor))
                return new HashSet<Guid>();

            var result = new HashSet<Guid>();
            var splitResult = decryptedContentsDisabledFor.SplitRemoveEmptyEntries(',', ';');
            foreach(var guidStr in splitResult)
            {
                if(Guid.TryParse(guidStr, out var guid))
                    result.Add(guid);
            }

            return result;
        }

        private readonly IBooleanOpportunityGetter booleanOpportunityGetter;
    }
}
