/*
 * Records one document circulation, for an account and an organization, whose transactions were
 * not accepted, and keeps the list of those transactions. Every add or remove recomputes
 * IsCritical from the transaction names and the circulation type. That type is read from the
 * stored package type mark. The mark is held as a string and turned back into a
 * PackageInfoTypeMark on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Obsolete("petrov. Используй IBadDCInfo вместо BadDCInfo. При необходимости добавь в IBadDCInfo недостающие свойства")]
    public class BadDCInfo : IBadDCInfo
    {
        /// <summary>
        /// Both public constructors reject null arguments, assign a new id and start
        /// LastChangeDateTimeUTC at the minimal database date. Only this one sets Gfvs.
        /// </summary>
        public BadDCInfo([NotNull] IAccount account, Guid organizationId, Guid dcId,
                         [NotNull] PackageInfoTypeMark packageInfoTypeMark, [CanBeNull] string gfvs)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            if (packageInfoTypeMark == null)
                throw new ArgumentNullException("packageInfoTypeMark");
            id = Guid.NewGuid();
            this.account = account;
            OrgId = organizationId;
            documentCirculationId = dcId;
            this.packageInfoTypeMark = packageInfoTypeMark.Mark;
            Gfvs = gfvs;
            LastChangeDateTimeUTC = DateTimeConstant.MinimalDBDateTimeUTC;
        }

        /// <summary>
        /// Takes the organization, the circulation id and the mark from the package info. Gfvs
        /// stays null.
        /// </summary>
        public BadDCInfo([NotNull] PackageInfo packageInfo, IAccount account)
        {
            if (packageInfo == null)
                throw new ArgumentNullException("packageInfo");
            if (account == null)
                throw new ArgumentNullException("account");
            id = Guid.NewGuid();
            this.account = account;
            OrgId = packageInfo.OrganizationId;
            documentCirculationId = packageInfo.DCId;
            packageInfoTypeMark = PackageInfoTypeMark.Get(packageInfo).Mark;
            LastChangeDateTimeUTC = DateTimeConstant.MinimalDBDateTimeUTC;
        }

        [OnlyForNHibernate]
        private BadDCInfo()
        {
        }

        public bool IsCritical { get; protected set; }

        public Guid Id => id;

        public Guid? OrgId { get; protected set; }

        public Guid DocumentCirculationId => documentCirculationId;

        public IList<IBadTransactionInfo> BadTransactionInfos => badTransactionInfos;

        [NotNull] public IAccount Account => account;

        public string Gfvs { get; private set; }

        public DateTime LastChangeDateTimeUTC { get; set; }

        [NotNull]
        public PackageInfoTypeMark PackageInfoTypeMark => PackageInfoTypeMark.Get(packageInfoTypeMark);

        /// <summary>
        /// An entry already in the list, by the list's own equality check, throws ArgumentException
        /// naming the transaction. Otherwise it is appended and IsCritical is recomputed.
        /// </summary>
        public void Add(BadTransactionInfo badTransactionInfo)
        {
            if (badTransactionInfos.Contains(badTransactionInfo))
                throw new ArgumentException("Непринятая транзакция '" + badTransactionInfo.TransactionName + "' уже добавлена.", "badTransactionInfo");
            badTransactionInfos.Add(badTransactionInfo);
            SetIsCritical();
        }

        /// <summary>
        /// Sorts a copy with BadTransactionInfoComparer and swaps the field in. A list obtained
        /// earlier from BadTransactionInfos keeps its old order. IsCritical needs no update,
        /// because the set of names is unchanged.
        /// </summary>
        internal void Sort()
        {
            var l = new List<IBadTransactionInfo>(badTransactionInfos);
            l.Sort(new BadTransactionInfoComparer());
            badTransactionInfos = l;
        }

        /// <summary>
        /// Remove ignores an absent entry, yet IsCritical is still recomputed.
        /// </summary>
        internal void RemoveBadTransactionInfo(BadTransactionInfo badTransactionInfo)
        {
            badTransactionInfos.Remove(badTransactionInfo);
            SetIsCritical();
        }

        /// <summary>
        /// Returns the first entry whose name matches exactly, or null.
        /// </summary>
        internal IBadTransactionInfo FindTransactionInfo(string transactionName)
        {
            return badTransactionInfos.FirstOrDefault(info => info.TransactionName == transactionName);
        }

        /// <summary>
        /// Recomputed from every current name. The circulation type comes from the mark rebuilt
        /// from the stored string.
        /// </summary>
        private void SetIsCritical()
        {
            var transactionNames = badTransactionInfos.Select(info => info.TransactionName);
            IsCritical = criticalTransactionsMap.HasCriticalTransaction(PackageInfoTypeMark.DCType, transactionNames);
        }

        private readonly Guid id;
        private readonly IAccount account;
        private readonly Guid documentCirculationId;
        private readonly string packageInfoTypeMark;
        private IList<IBadTransactionInfo> badTransactionInfos = new List<IBadTransactionInfo>();

        private static readonly ICriticalTransactionsMap criticalTransactionsMap = new CriticalTransactionsMap();
    }
}
