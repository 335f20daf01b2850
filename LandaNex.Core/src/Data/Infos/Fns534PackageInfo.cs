/*
 * Describes packages of a report534 docflow. The constructor gives the base PackageInfo a fixed
 * ordered list of transaction names and rewrites the incoming transaction name through
 * Fns534PackageTransactionNameConverter. A UI name provider created per instance turns that
 * converted name into user text. CreateRequestJob builds a RequestDCApiV2Fns534TransactionJob for
 * an account and package mark. Equality and hashing add no state of their own and defer entirely
 * to PackageInfo.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class Fns534PackageInfo : PackageInfo, IEquatable<Fns534PackageInfo>
    {
        /// <summary>
        /// Passing the static list into the base constructor initializer is valid because static
        /// readonly fields are initialized before any instance constructor runs.
        /// </summary>
        public Fns534PackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
            // TransactionName is reassigned from the raw name in the params to its converted form.
            // GetDocumentUserText therefore always hands the provider the converted name, never
            // the raw one.
            TransactionName = Fns534PackageTransactionNameConverter.Convert(packageInfoParams.TransactionName);
            userInterfaceTransactionNameProvider = new Fns534ReportUserInterfaceTransactionNameProvider();
        }

        public override DCType DCType { get { return DCType.Fns; } }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            return new RequestDCApiV2Fns534TransactionJob(this, packageMark, account);
        }

        /// <summary>
        /// No Fns534-specific state exists, so typed equality is exactly the base comparison.
        /// </summary>
        public bool Equals(Fns534PackageInfo other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Null and same-reference cases are settled here. An object of any other type becomes null
        /// through the as-cast and is passed on to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            return Equals(obj as Fns534PackageInfo);
        }

        /// <summary>
        /// Kept identical to the base hash so that it stays consistent with Equals, which also
        /// defers to the base.
        /// </summary>
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Given to the base constructor as this kind's ordered transaction list. It mixes
        /// urn-style names with short camelCase names, so a converted name of either form can
        /// appear in the list.
        /// </summary>
        private static readonly List<string> transactionOrderedList =
            new List<string>
                {
                    "urn:transaction:report534-report",
                    "urn:transaction:report534-receipt-date-confirmation-abonent",
                    "urn:transaction:report534-receipt-report-cu",
                    "urn:transaction:error-notification",
                    "urn:transaction:error",
                    "urn:transaction:report534-acceptance-result-positive",
                    "urn:transaction:report534-acceptance-result-negative",
                    "urn:transaction:report534-acceptance-result-2ndfl",
                    "urn:transaction:report534-receipt-acceptance-result-abonent",
                    "urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent",
                    "urn:transaction:report534-processing-result-ok",
                    "urn:transaction:report534-processing-result-precise",
                    "urn:transaction:report534-receipt-processing-result-abonent",
                    "report",
                    "reportConfirmationDeliveryNotification",
                    "reportDeliveryNotification",
                    "errorNotification",
                    "error",
                    "acceptanceResult",
                    "acceptanceResult2Ndfl",
                    "acceptanceResultDeliveryNotification",
                    "acceptanceResult2NdflDeliveryNotification",
                    "processingResult",
                    "processingResultDeliveryNotification"
                };

        /// <summary>
        /// Assigned once in the constructor and used only by GetDocumentUserText.
        /// </summary>
        private readonly IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;
    }
}
