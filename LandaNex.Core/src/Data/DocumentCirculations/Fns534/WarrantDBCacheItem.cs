/*
 * A stored record of whether an organization needs a warrant and, if it does, the warrant's bytes.
 * The constructor requires an organization, and content whenever the flag is set, and gives each
 * item a new Guid id. The Inn, Kpp and Account members and their Field descriptors are obsolete
 * and read through Organization. OrganizationIdField names the organization's id path.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
// ReSharper disable VirtualMemberCallInConstructor

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class WarrantDBCacheItem : IInnKppProvider
    {
        public WarrantDBCacheItem([NotNull] IOrganization organization, bool needWarrantFlag, [CanBeNull] byte[] warrantContent)
        {
            if(organization == null)
                throw new ArgumentNullException("organization");
            // Content may be null only when no warrant is needed. A set flag with null content
            // throws ArgumentException.
            if(needWarrantFlag && warrantContent == null)
                throw new ArgumentException("warrantContent");
            // Each instance gets a new id, so two items for the same organization still have
            // different ids.
            id = Guid.NewGuid();
            Organization = organization;
            NeedWarrantFlag = needWarrantFlag;
            // The array is kept by reference, not copied, so later changes by the caller show
            // through WarrantContent.
            WarrantContent = warrantContent;
        }

        [NotNull]
        [Obsolete]
        public string Inn => Organization.Inn;

        [NotNull]
        [Obsolete]
        public string Kpp => Organization.Kpp;

        [NotNull]
        public IOrganization Organization { get; private set; }

        [NotNull]
        [Obsolete]
        public IAccount Account => Organization.Account;

        public bool NeedWarrantFlag
        {
            get;
            private set;
        }

        [CanBeNull]
        public byte[] WarrantContent { get; private set; }

        public static readonly Field OrganizationIdField = new Field(typeof(WarrantDBCacheItem), "Organization.Id", typeof(Guid));

        [Obsolete]
        public static readonly Field AccountIdField = new Field(typeof(WarrantDBCacheItem), "Account.Id");

        [Obsolete]
        public static readonly Field InnField = new Field(typeof(WarrantDBCacheItem), "Inn");

        [Obsolete]
        public static readonly Field KppField = new Field(typeof(WarrantDBCacheItem), "Kpp");

        [OnlyForNHibernate]
        private WarrantDBCacheItem()
        {
        }

        /// <summary>
        /// Only NHibernate reads this field. The class exposes no property for the id.
        /// </summary>
        [OnlyForNHibernate]
        private readonly Guid id;
    }
}
