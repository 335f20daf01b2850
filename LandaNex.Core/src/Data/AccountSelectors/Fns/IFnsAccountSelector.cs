/*
 * Account selector fixed to organizations and its own parameter type; adds no members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
	public interface IFnsAccountSelector : IAccountSelector<IOrganization, IFnsAccountSelectorParams>
	{
	}
}
