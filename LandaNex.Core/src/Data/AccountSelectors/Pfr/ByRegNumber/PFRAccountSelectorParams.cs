/*
 * Carries the reg number to search for and uses it unchanged as the organization key.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber
{
	public class PfrAccountSelectorParams : IPfrAccountSelectorParams
	{
		public PfrAccountSelectorParams([NotNull] string pfrRegNumber)
		{
			PfrRegNumber = pfrRegNumber;
		}

		public string GetOrganizationKey()
		{
			return PfrRegNumber;
		}

		public string PfrRegNumber { get; }
	}
}
