/*
 * A collection of organizations of type T tied to one account. It can be enumerated directly and
 * counted, and it looks organizations up by id. It can also be added to, updated, tested and
 * removed from through an INHibernateService.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IOrganizationsAccessor<T> : IEnumerable<T> where T : IOrganization
    {
        T Find(Guid orgId);
        T Get(Guid orgId);

        IList<T> GetAll();
        IList<T> GetAll(INHibernateService hibernateService);

        /// <summary>
        /// Each write method takes the INHibernateService to use, and the methods that change data
        /// also take the account being updated.
        /// </summary>
        void AddOrUpdate(INHibernateService hibernateService, IAccount updatedAccount, T organization);
        void Update(INHibernateService hibernateService, IAccount updatedAccount, IList<T> organizationsNew);
        bool Contains(INHibernateService hibernateService, T organization);
        void Remove(INHibernateService hibernateService, T organization);

        void UpdateAccount(IAccount account);

        int Count { get; }
        IAccount Account { get; }
    }
}
