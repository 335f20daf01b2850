/*
 * Steps used while getting accounts: update the UPFR list from a description, save or update an
 * account, which may return null, and save organization signing certificates for an account that
 * has already been saved.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountGettingTools
    {
        void UpdateUpfrList([NotNull] IAccountDescription accountDescription);

        [CanBeNull]
        IAccount SaveOrUpdateAccount([NotNull] IAccountDescription accountDataToPersist, [CanBeNull] IAccount accountInDBToUpdate);

        void SaveOrganizationsSignCertificates([NotNull] IAccount savedAccount, [NotNull] IAccountDescription accountDescription);
    }
}
