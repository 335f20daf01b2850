/*
 * Declares reading a named boolean opportunity out of an OpportunitiesDTO; both the DTO and the
 * name are required.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public interface IBooleanOpportunityGetter
    {
        bool Get([NotNull] OpportunitiesDTO dto, [NotNull] string opportunityName);
    }
}
