/*
 * Describes one failed transaction inside a BadDCInfo: its package id, date and name, the last
 * exception recorded with its attempt time, and free-form parameters. The internal constructor
 * registers the new entry with its BadDCInfo; the public one leaves that to the caller. The
 * PackageInfo is either given at construction or built once, from this entry's own data, on first
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Obsolete("petrov. Используй IBadTransactionInfo вместо BadTransactionInfo. При необходимости добавь в IBadTransactionInfo недостающие свойства")]
    public class BadTransactionInfo : IBadTransactionInfo
    {
        /// <summary>
        /// Does not add itself to badDCInfo. Update(null) clears the exception fields and stamps
        /// AttemptTime.
        /// </summary>
        public BadTransactionInfo([NotNull] BadDCInfo badDCInfo, Guid transactionId, [NotNull] string transactionType, DateTime transactionCreationDate)
        {
            if (badDCInfo == null)
                throw new ArgumentNullException("badDCInfo");
            if (transactionType == null)
                throw new ArgumentNullException("transactionType");
            id = Guid.NewGuid();
            this.badDCInfo = badDCInfo;
            packageId = transactionId;
            transactionName = transactionType;
            packageDateTime = transactionCreationDate;
            Update(null);
            Parameters = new List<BadTransactionParam>();
        }

        /// <summary>
        /// badDCInfo.Add(this) runs last, because Add recomputes IsCritical from TransactionName,
        /// which must already be set. Add throws if the entry is already in that list.
        /// </summary>
        internal BadTransactionInfo([NotNull] BadDCInfo badDCInfo, [NotNull] PackageInfo packageInfo, [CanBeNull] Exception exception)
        {
            if (badDCInfo == null)
                throw new ArgumentNullException("badDCInfo");
            if (packageInfo == null)
                throw new ArgumentNullException("packageInfo");
            this.badDCInfo = badDCInfo;
            this.packageInfo = packageInfo;
            id = Guid.NewGuid();
            packageId = packageInfo.PackageId;
            packageDateTime = packageInfo.PackageDateTime;
            transactionName = packageInfo.TransactionName;
            HasPairTransaction = packageInfo.HasPairTransaction;
            Update(exception);
            Parameters = new List<BadTransactionParam>();
            badDCInfo.Add(this);
        }

        /// <summary>
        /// Leaves the identifying fields at their defaults; only Parameters is made non-null.
        /// </summary>
        protected BadTransactionInfo()
        {
            Parameters = new List<BadTransactionParam>();
        }

        /// <summary>
        /// Reading PackageInfo here may build it through the factory when none was supplied.
        /// </summary>
        public string GetTransactionUserName()
        {
            return PackageInfo.GetDocumentUserText();
        }

        public Guid PackageId => packageId;

        public DateTime PackageDateTime => packageDateTime;

        public string TransactionName => transactionName;

        public string ExceptionData { get; private set; }

        public string ExceptionMessage { get; private set; }

        public string ExceptionType { get; private set; }

        public DateTime AttemptTime { get; private set; }

        public bool HasPairTransaction { get; private set; }

        [NotNull]
        public PackageInfo PackageInfo => GetOrCreatePackageInfo();

        public BadDCInfo BadDcInfo => badDCInfo;

        public IList<BadTransactionParam> Parameters { get; set; }

        /// <summary>
        /// Matches parameter names with ordinal string equality and returns a new list, which is
        /// empty when nothing matches.
        /// </summary>
        public IList<string> FindParameterValues(string parameter)
        {
            return Parameters.Where(param => param.Parameter == parameter).Select(param => param.Value).ToList();
        }

        public void AddParam(BadTransactionParam param)
        {
            Parameters.Add(param);
        }

        /// <summary>
        /// With an exception, keeps its full ToString, its message and its short type name. With
        /// null, the two text fields become empty strings but ExceptionType becomes null.
        /// AttemptTime is set to the current UTC time in both cases.
        /// </summary>
        public void Update([CanBeNull] Exception exception)
        {
            if (exception != null)
            {
                ExceptionData = exception.ToString();
                ExceptionMessage = exception.Message;
                ExceptionType = exception.GetType().Name;
            }
            else
            {
                ExceptionData = string.Empty;
                ExceptionMessage = string.Empty;
                ExceptionType = null;
            }
            AttemptTime = DateTime.UtcNow;
        }

        internal BadDCInfo BadDCInfo => badDCInfo;

        [NotNull]
        private PackageInfo GetOrCreatePackageInfo()
        {
            // Cached after the first creation, so the factory runs at most once per instance.
            if (packageInfo != null)
                return packageInfo;

            packageInfo = PackageInfoFactory.CreatePackageInfo(this);
            return packageInfo;
        }

        [CanBeNull] private PackageInfo packageInfo;

        [OnlyForNHibernate] private readonly Guid id;
        private readonly Guid packageId;
        private readonly DateTime packageDateTime;
        private readonly string transactionName;
        private readonly BadDCInfo badDCInfo;
    }
}
