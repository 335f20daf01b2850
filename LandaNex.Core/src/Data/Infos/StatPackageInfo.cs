/*
 * Package info for the statistics report docflow, and the only info here that builds a request
 * job. The base class gets the order of statreport transactions, from the report and its receipt
 * through the first and second protocol versions. Each instance resolves user text through its own
 * StatReport provider. Equality and hashing defer to PackageInfo after null and reference checks.
 */
using System;
using System.Collections.Generic;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class StatPackageInfo : PackageInfo, IEquatable<StatPackageInfo>
    {
        private static readonly List<string> transactionOrderedList
            = new List<string>
                {
                    "urn:transaction:statreport-report",
                    "urn:transaction:statreport-receipt-report-cu",
                    "urn:transaction:statreport-protocol-positive",
                    "urn:transaction:statreport-protocol-negative",
                    "urn:transaction:statreport-protocol-receipt",
                    "urn:transaction:statreport-protocol-v2-positive",
                    "urn:transaction:statreport-protocol-v2-negative",
                    "urn:transaction:statreport-protocol-v2-precise",
                    "urn:transaction:statreport-protocol-v2-receipt",
                    "urn:transaction:statreport-protocol-v2-reject",
                };

        public StatPackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
            userInterfaceTransactionNameProvider = new StatReportUserInterfaceTransactionNameProvider();
        }

        /// <summary>
        /// Builds the params from an external news item with null as the second argument, like the
        /// other Create factories.
        /// </summary>
        public static StatPackageInfo Create(ExternNewsItem newsItem)
        {
            return new StatPackageInfo(PackageInfoParams.Create(newsItem, null));
        }

        public override DCType DCType { get { return DCType.Stat; } }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            // The job is built from this package, the given mark and the account; nothing is
            // fetched at this point.
            return new RequestDCApiV2StatTransactionJob(this, packageMark, account);
        }

        public bool Equals(StatPackageInfo other)
        {
            return base.Equals(other);
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An object of another type becomes null through the cast and is compared by the base
            // class.
            return Equals(obj as StatPackageInfo);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Set once in the constructor and typed through the interface, unlike the concrete
        /// provider fields of the other infos.
        /// </summary>
        private readonly IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;
    }
}
