/*
 * Holds a report's OKPO, which also serves as the organization key.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Stat
{
    public class StatAccountSelectorParams : IStatAccountSelectorParams
    {
        public StatAccountSelectorParams([NotNull] string okpo)
        {
            Okpo = okpo;
        }

        public string GetOrganizationKey()
        {
            return Okpo;
        }
        
        [NotNull]
        public string Okpo { get; }
    }
}
