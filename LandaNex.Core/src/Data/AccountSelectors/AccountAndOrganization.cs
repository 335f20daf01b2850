/*
 * Pairs an account with one organization of type TOrg and gives the pair value equality, so two
 * pairs built from equal parts compare equal. The one-argument constructor takes the account from
 * the organization through GetAccount and passes both to the two-argument constructor, which
 * rejects null for either.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors
{
    public class AccountAndOrganization<TOrg> : IEquatable<AccountAndOrganization<TOrg>> where TOrg : IOrganization
    {
        public AccountAndOrganization([NotNull] TOrg organization)
            : this(organization.GetAccount(), organization)
        {
        }

        public AccountAndOrganization([NotNull] IAccount account, [NotNull] TOrg organization)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(organization == null)
                throw new ArgumentNullException("organization");
            Account = account;
            Organization = organization;
        }

        [NotNull]
        public IAccount Account { get; private set; }

        [NotNull]
        public TOrg Organization { get; private set; }

        public bool Equals([CanBeNull] AccountAndOrganization<TOrg> accountAndOrganization)
        {
            if(accountAndOrganization == null)
                return false;
            // Both parts are compared with their own Equals, so the result depends on how IAccount
            // and TOrg define equality, not on reference identity.
            return Equals(Account, accountAndOrganization.Account) && Equals(Organization, accountAndOrganization.Organization);
        }

        public override bool Equals([CanBeNull] object obj)
        {
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as AccountAndOrganization<TOrg>);
        }

        public override int GetHashCode()
        {
            // The factor 29 keeps swapped hash values from giving the same sum. No null check is
            // needed because the constructor rejects nulls and the setters are private.
            return Account.GetHashCode() + 29 * Organization.GetHashCode();
        }
    }
}
