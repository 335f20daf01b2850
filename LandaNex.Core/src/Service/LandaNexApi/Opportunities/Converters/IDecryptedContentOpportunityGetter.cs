/*
 * Declares extracting the DecryptedContentOpportunity settings from an OpportunitiesDTO; the
 * result is annotated never null.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public interface IDecryptedContentOpportunityGetter
    {
        [NotNull]
        DecryptedContentOpportunity GetFrom([NotNull] OpportunitiesDTO dto);
    }
}
