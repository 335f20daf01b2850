/*
 * Gives access to records of failed document circulations and bad transactions, opening a fresh
 * session container for each call. Lookups use a plain container. Remove and the update-and-mark
 * method use a committed container, so each of their changes goes through a single session.
 */
using System;
using System.Collections.Generic;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class BadDCUtility : IBadDCUtility
    {
        public BadDCUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        /// <summary>
        /// Rejects a null factory at construction, so later calls can use it without checking.
        /// </summary>
        public BadDCUtility([NotNull] ISessionContainerFactory sessionFactory)
        {
            if (sessionFactory == null)
                throw new ArgumentNullException("sessionFactory");

            this.sessionFactory = sessionFactory;
        }

        public ICollection<BadDCInfo> GetSuitable()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IBadDCDatabaseService>().GetSuitable();
        }

        public void Remove(Guid badDCInfoId)
        {
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<IBadDCInfoManager>().Remove(badDCInfoId);
            }
        }

        /// <summary>
        /// Find looks up by the bad record's own id; FindByDCid looks up by the id of the
        /// circulation the record refers to.
        /// </summary>
        public BadDCInfo Find(Guid badDCId)
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IBadDCInfoManager>().Find(badDCId);
        }

        public BadDCInfo FindByDCid(Guid dcId)
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return sessionContainer.Get<IBadDCInfoManager>().FindByDCid(dcId);
        }

        /// <summary>
        /// Account and packageInfo must be non-null. The bad transaction record is written first,
        /// and the package mark is set afterwards only when one is given. Both steps share one
        /// container, so they go through the same session.
        /// </summary>
        public void UpdateOrCreateBadTransactionInfoAndRegisterPackage(IAccount account, PackageInfo packageInfo, PackageMark packageMark, Exception exception)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (packageInfo == null)
                throw new ArgumentNullException("packageInfo");

            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<IBadTransactionInfoManager>().UpdateOrCreate(account, packageInfo, exception);
                if (packageMark != null)
                    sessionContainer.Get<IAccountManager>().SetPackageMark(account, packageMark);
            }
        }

        private readonly ISessionContainerFactory sessionFactory;
    }
}
