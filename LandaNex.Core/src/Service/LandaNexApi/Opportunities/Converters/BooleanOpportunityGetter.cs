/*
 * Reads one named feature flag from an opportunities DTO as a boolean, after rejecting a null DTO,
 * a null dictionary or a blank name.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public class BooleanOpportunityGetter : IBooleanOpportunityGetter
    {
        public bool Get(OpportunitiesDTO dto, string opportunityName)
        {
            if(dto is null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            if(dto.Opportunities is null)
            {
                throw new ArgumentException($"{nameof(dto.Opportunities)} in {nameof(dto)} can not be null");
            }

            if(string.IsNullOrWhiteSpace(opportunityName))
            {
                throw new ArgumentNullOrWhitespaceException(nameof(opportunityName));
            }

            // Returns true only when the key is present and its text parses as true. bool.TryParse
            // ignores case and surrounding whitespace, so "True" gives true, while a missing key,
            // "1" or "yes" give false.
            return dto.Opportunities.TryGetValue(opportunityName, out var opportunityValue) && bool.TryParse(opportunityValue, out var opportunity) && opportunity;
        }
    }
}
