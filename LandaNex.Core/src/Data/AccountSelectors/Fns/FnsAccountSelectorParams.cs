/*
 * Holds the InnKpp and optional Knd used for an organization search; Knd stays null with the
 * one-argument constructor, and the key is the full ToString form of InnKpp, while the by-InnKpp
 * PFR params use the short form.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
    public class FnsAccountSelectorParams : IFnsAccountSelectorParams
    {
        public FnsAccountSelectorParams(InnKpp innKpp)
        {
            InnKpp = innKpp;
        }

        public FnsAccountSelectorParams(InnKpp innKpp, string knd)
        {
            InnKpp = innKpp;
            Knd = knd;
        }

        public string GetOrganizationKey()
        {
            return InnKpp.ToString();
        }

        public InnKpp InnKpp { get; }
        public string Knd { get; }
    }
}
