/*
 * Declares turning a possibly null OpportunitiesDTO into a non-null Opportunities object.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities.Converters
{
    public interface IOpportunitiesConverter
    {
        [NotNull]
        Opportunities Convert([CanBeNull] OpportunitiesDTO dto);
    }
}
