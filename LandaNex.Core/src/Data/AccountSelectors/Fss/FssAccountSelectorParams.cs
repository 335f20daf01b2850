/*
 * Holds an FSS registration number, which also serves as the organization key.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fss
{
    public class FssAccountSelectorParams : IFssAccountSelectorParams
    {
        public FssAccountSelectorParams([NotNull] string fssRegNumber)
        {
            FssRegNumber = fssRegNumber;
        }

        public string FssRegNumber { get; }
        
        public string GetOrganizationKey()
        {
            return FssRegNumber;
        }
    }
}
