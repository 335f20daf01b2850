/*
 * Keeps an account's organizations of one kind in a set ordered by Id and loads them from the
 * database on first use. Subclasses supply the loading query and the accessor for another account.
 * Add, update and remove change the in-memory set and save the affected organizations through the
 * given NHibernate service, moving each organization to this accessor's account. A nested factory
 * shares one accessor per account id, so the cached set is shared by all callers of that account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public abstract class OrganizationsAccessor<T> : IOrganizationsAccessor<T>
        where T : IOrganization
    {
        /// <summary>
        /// Resolves the session factory from the global container; the other constructor takes it
        /// explicitly.
        /// </summary>
        [DeleteAfterContainerFinalyEmbeded]
        protected OrganizationsAccessor([NotNull] IAccount account)
            : this(account, KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        protected OrganizationsAccessor([NotNull] IAccount account, ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
            Account = account;
        }

        /// <summary>
        /// Loads this account's organizations from the database.
        /// </summary>
        protected abstract List<T> GetListInternal(INHibernateService hibernateService);

        /// <summary>
        /// Returns the accessor of the same kind that belongs to the given account.
        /// </summary>
        protected abstract IOrganizationsAccessor<T> GetListFor(IAccount account);

        /// <summary>
        /// When nothing is cached, enumeration opens its own session to load the set.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return GetSet().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns a copy, so changes to the list do not affect the cache.
        /// </summary>
        public IList<T> GetAll([NotNull] INHibernateService hibernateService)
        {
            return GetSet(hibernateService, true).ToList();
        }

        /// <summary>
        /// Linear search by OrganizationId, not the set's Id key; returns default when nothing
        /// matches.
        /// </summary>
        public T Find(Guid orgId)
        {
            return GetSet().FirstOrDefault(org => org.OrganizationId == orgId);
        }

        /// <summary>
        /// Throws an exception naming the account title and the missing id instead of returning
        /// null.
        /// </summary>
        public T Get(Guid orgId)
        {
            var found = Find(orgId);
            if (found == null)
                throw new Exception(string.Format("У пользователя \"{0}\" не найдена организация с идентификатором \"{1}\".", Account.Title, orgId));
            return found;
        }

        public IList<T> GetAll()
        {
            return GetSet().ToList();
        }

        public bool Contains(INHibernateService hibernateService, T organization)
        {
            return GetSet(hibernateService, true).Contains(organization);
        }

        /// <summary>
        /// The set compares by Id, so Remove then Add replaces an existing entry with the same Id.
        /// Remove also loads the set, so organizations is non-null at the Add.
        /// </summary>
        public void AddOrUpdate(INHibernateService hibernateService, IAccount updatedAccount, T organization)
        {
            this.Account = updatedAccount;
            Remove(hibernateService, organization);
            organizations.Add(organization);
            Attach(hibernateService, organization);
            hibernateService.Save(organization);
        }

        /// <summary>
        /// Reloads from the database (cache bypassed) to find organizations that are no longer
        /// listed. Those are detached and saved with a null account. Each new one is attached and
        /// saved. The cache then becomes exactly the new list.
        /// </summary>
        public void Update(INHibernateService hibernateService, IAccount updatedAccount, IList<T> organizationsNew)
        {
            this.Account = updatedAccount;
            var organizationsNewSet = CreateSet(organizationsNew);
            foreach (var orgToRemove in CreateSet(GetSet(hibernateService, false).Except(organizationsNewSet)))
            {
                Detach(hibernateService, orgToRemove);
                hibernateService.Save(orgToRemove);
            }
            foreach (var orgToAdd in organizationsNew)
            {
                Attach(hibernateService, orgToAdd);
                hibernateService.Save(orgToAdd);
            }
            organizations = organizationsNewSet;
        }

        public int Count
        {
            get { return GetSet().Count; }
        }

        public void Remove(INHibernateService hibernateService, T organization)
        {
            GetSet(hibernateService, true).Remove(organization);
        }

        public IAccount Account { get; private set; }

        /// <summary>
        /// Changes the account only in memory, on the cached organizations; nothing is saved here.
        /// </summary>
        public void UpdateAccount(IAccount account)
        {
            this.Account = account;
            if (organizations != null)
            {
                foreach (var organization in organizations)
                {
                    organization.Account = account;
                }
            }
        }

        /// <summary>
        /// An organization owned by another account is first removed from that account's cached
        /// set, so it does not appear under two accounts.
        /// </summary>
        private void Attach([NotNull] INHibernateService hibernateService, [NotNull] T organization)
        {
            var org2Account = organization.Account;
            if (org2Account != null && !org2Account.Equals(Account))
                GetListFor(org2Account).Remove(hibernateService, organization);
            organization.Account = this.Account;
        }

        private void Detach(INHibernateService hibernateService, T orgToDetach)
        {
            Remove(hibernateService, orgToDetach);
            orgToDetach.Account = null;
        }

        /// <summary>
        /// The session lives only for the load; the set stays cached after the container is
        /// disposed.
        /// </summary>
        [NotNull]
        private ISet<T> GetSet()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
            {
                return GetSet(sessionContainer.Get<INHibernateService>(), true);
            }
        }

        [NotNull]
        private ISet<T> GetSet([NotNull] INHibernateService hibernateService, bool useCach)
        {
            // With useCach false the set is always reloaded and replaces the cache.
            if (useCach && organizations != null)
                return organizations;
            organizations = CreateSet(GetListInternal(hibernateService));
            return organizations;
        }

        /// <summary>
        /// Items with equal Id collapse into one, so duplicates in the input are dropped.
        /// </summary>
        private static ISet<T> CreateSet(IEnumerable<T> list)
        {
            return new SortedSet<T>(list, new Comparer());
        }

        /// <summary>
        /// Keyed by account Id across the whole process; ClearCache drops every accessor so the
        /// next Get builds fresh ones.
        /// </summary>
        protected static class Factory<T1>
            where T1 : OrganizationsAccessor<T>
        {
            public static void ClearCache()
            {
                accessors.Clear();
            }

            public static T1 Get(Account account)
            {
                return accessors.GetOrAddIfNull(account.Id, () => CreateInstance(account));
            }

            private static T1 CreateInstance(IAccount account)
            {
                // Creates the accessor by reflection through a public one-argument constructor
                // looked up for the Account type.
                return (T1)typeof(T1).GetConstructor(new[] { typeof(Account) })
                    .Invoke(new object[] { account });
            }

            private static readonly ThreadSafeKeyValueMap<Guid, T1> accessors = new ThreadSafeKeyValueMap<Guid, T1>();
        }

        private class Comparer : IComparer<T>
        {
            /// <summary>
            /// Identity and order in the set rest on Id alone.
            /// </summary>
            public int Compare(T x, T y)
            {
                return x.Id.CompareTo(y.Id);
            }
        }

        private readonly ISessionContainerFactory sessionFactory;

        /// <summary>
        /// Null until the first load; this is the per-accessor cache.
        /// </summary>
        private ISet<T> organizations;
    }
}
