/*
 * Copies the provider's Inn and Kpp into a new InnKpp on each call.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public static class InnKppExtensions
    {
        [NotNull]
        public static InnKpp GetInnKpp(this IInnKppProvider innKppProvider)
        {
            return new InnKpp(innKppProvider.Inn, innKppProvider.Kpp);
        }
    }
}
