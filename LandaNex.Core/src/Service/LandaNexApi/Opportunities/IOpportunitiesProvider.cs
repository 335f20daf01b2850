/*
 * Declares two ways to get an account's Opportunities, Get and GetOrEmpty, both annotated to
 * return non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Opportunities
{
    public interface IOpportunitiesProvider
    {
        [NotNull]
        Opportunities GetOrEmpty([NotNull] IAccount account);

        [NotNull]
        Opportunities Get([NotNull] IAccount account);
    }
}
