/*
 * Declares the one call that reads an account's feature switches. The account key must not be
 * null, and the answer is marked NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.Accounts;
using Kontur.LandaNex.Api.Client.V1.Opportunities.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Opportunities
{
    public interface IOpportunitiesClient
    {
        /// <summary>
        /// GET {v1}/accounts/{accountKey}/opportunities
        /// </summary>
        [NotNull]
        OpportunitiesDTO GetOpportunities([NotNull] IAccountKey accountKey);
    }
}
