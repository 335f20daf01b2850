/*
 * Persisted permission name granted to an account and identified by a new Guid. The parameterless
 * constructor is for NHibernate, and AccountIdField names the AccountId property as a Field.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class UserPermission
    {
        [OnlyForNHibernate]
        protected UserPermission()
        {
        }

        public UserPermission(Guid accountId, string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            Id = Guid.NewGuid();
            AccountId = accountId;
            Name = name;
        }

        public Guid Id { get; private set; }

        public Guid AccountId { get; private set; }

        [NotNull]
        public string Name { get; private set; }

        /// <summary>
        /// This property name string has to be kept in step with AccountId if that property is
        /// renamed.
        /// </summary>
        internal static readonly Field AccountIdField = new Field(typeof(UserPermission), "AccountId", typeof(Guid));
    }
}
