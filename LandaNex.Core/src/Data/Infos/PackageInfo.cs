/*
 * Base for the package descriptions of the different docflows. Each subclass passes its own
 * ordered list of transaction names. CompareTo ranks packages of one type by the position of their
 * TransactionName in that list, while PackageInfoComparer first separates packages of different
 * docflows by date and id. Equality and hashing cover the package id, date, docflow id,
 * transaction name, size, pair flag and organization id. Criticality is looked up in a map shared
 * by all instances.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public abstract class PackageInfo : IComparable, IComparable<PackageInfo>, IEquatable<PackageInfo>
    {
        public abstract DCType DCType { get; }

        internal abstract string GetDocumentUserText();

        internal abstract Job CreateRequestJob(IAccount account, [CanBeNull] PackageMark packageMark);

        /// <summary>
        /// The list reference is kept as passed and drives CompareTo, so its contents must not
        /// change while instances are being sorted.
        /// </summary>
        protected PackageInfo(PackageInfoParams packageInfoParams, [NotNull] List<string> transactionOrderedList)
        {
            PackageId = packageInfoParams.PackageId;
            PackageDateTime = packageInfoParams.PackageDateTime;
            DCId = packageInfoParams.DCId;
            TransactionName = packageInfoParams.TransactionName;
            Size = packageInfoParams.Size;
            organizationId = packageInfoParams.OrgId;
            this.transactionOrderedList = transactionOrderedList;
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as PackageInfo);
        }

        public virtual int CompareTo([CanBeNull] PackageInfo other)
        {
            // Comparing with null, or with a package of a different runtime type, throws
            // ArgumentException, so mixed types cannot share one sort.
            if (other == null || GetType() != other.GetType())
                throw new ArgumentException();

            var thisIndex = transactionOrderedList.IndexOf(TransactionName);
            var anotherIndex = transactionOrderedList.IndexOf(other.TransactionName);
            // IndexOf gives -1 for unknown names, so they sort before every listed one; for
            // example, indexes 1 and 3 give -2.
            return thisIndex - anotherIndex;
        }

        public bool Equals(PackageInfo other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Transaction and the ordering list are not compared, so two packages with the same
            // fields are equal whatever transaction object they hold.
            if (other.PackageId.Equals(PackageId) && other.PackageDateTime.Equals(PackageDateTime) && other.DCId.Equals(DCId) && Equals(other.TransactionName, TransactionName) && other.Size == Size && other.HasPairTransaction == HasPairTransaction && other.organizationId.Equals(organizationId))
                return true;

            return false;
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (GetType() != other.GetType())
                return false;
            return Equals((PackageInfo)other);
        }

        public override int GetHashCode()
        {
            return
                ((((PackageId.GetHashCode() * 397 ^ PackageDateTime.GetHashCode()) * 397 ^ DCId.GetHashCode()) * 397 ^ (TransactionName != null ? TransactionName.GetHashCode() : 0)) * 397 ^ Size.GetHashCode()) * 397 ^ HasPairTransaction.GetHashCode() ^ organizationId.GetHashCode();
        }

        /// <summary>
        /// Delegates to object.Equals, which handles nulls and then calls the virtual
        /// Equals(object).
        /// </summary>
        public static bool operator ==(PackageInfo left, PackageInfo right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PackageInfo left, PackageInfo right)
        {
            return !Equals(left, right);
        }

        public Guid? OrganizationId { get { return organizationId; } }

        /// <summary>
        /// Throws ApplicationException with a user-facing message when the package has no
        /// organization id, so callers that need a value must handle this.
        /// </summary>
        public Guid GetOrganizationId()
        {
            if (!OrganizationId.HasValue)
                throw new ApplicationException("Для этого документа операция \"Повторить получение\" в \"Незагруженных документах\" не может быть выполнена. Для получения документа необходимо выполнить запрос документов за период, в который попадает дата документа (меню \"Действия/Получить документы за определенный период\").");

            return OrganizationId.Value;
        }

        public bool IsCriticalTransaction
        {
            // Checks the single transaction name against the shared map for this package's DCType.
            get { return criticalTransactionsMap.HasCriticalTransaction(DCType, new[] { TransactionName }); }
        }

        public string TransactionName { get; protected set; }
        public Guid PackageId { get; private set; }
        public DateTime PackageDateTime { get; private set; }
        public Guid DCId { get; private set; }
        public uint Size { get; private set; }
        public LandaNexTransaction Transaction { get; set; }

        internal virtual BadTransactionInfo CreateBadTransaction([NotNull] BadDCInfo badDC, [CanBeNull] Exception exception)
        {
            return new BadTransactionInfo(badDC, this, exception);
        }

        internal bool HasPairTransaction { get; set; }

        private readonly Guid? organizationId;
        private static readonly ICriticalTransactionsMap criticalTransactionsMap = new CriticalTransactionsMap();
        [NotNull] private readonly List<string> transactionOrderedList;
    }

    internal class PackageInfoComparer : IComparer<PackageInfo>
    {
        /// <summary>
        /// Packages of different docflows are ordered by date, then by docflow id. Packages of the
        /// same docflow fall back to CompareTo, which throws if their types differ. Both x and y
        /// must be non-null.
        /// </summary>
        public int Compare(PackageInfo x, PackageInfo y)
        {
            if (x.DCId != y.DCId)
            {
                if (x.PackageDateTime != y.PackageDateTime)
                    return x.PackageDateTime.CompareTo(y.PackageDateTime);
                return x.DCId.CompareTo(y.DCId);
            }
            return x.CompareTo(y);
        }
    }
}
