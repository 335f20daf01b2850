/*
 * Supplies the data a selector works on: all accounts, and for a given non-null account the
 * organizations of type TOrg tied to it. Both sequences are annotated never null, so an empty
 * result means none.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public interface IAccountSelectorSource<TOrg> where TOrg : IOrganization
    {
        [NotNull]
        IEnumerable<IAccount> GetAccounts();

        [NotNull]
        IEnumerable<TOrg> GetOrganizations([NotNull] IAccount account);
    }
}
