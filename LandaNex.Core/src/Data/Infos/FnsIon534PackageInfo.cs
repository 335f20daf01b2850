/*
 * Package info for the Fns534 ION docflow. The base class receives a fixed transaction order list.
 * Each instance keeps its own ION name provider, which turns the current TransactionName into user
 * text. Equality and hashing defer to PackageInfo after null and reference checks, and request
 * jobs cannot be created.
 */
using System;
using System.Collections.Generic;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class FnsIon534PackageInfo : PackageInfo, IEquatable<FnsIon534PackageInfo>
    {
        /// <summary>
        /// The base class receives this as the transaction order. Each step is listed under its
        /// short name with its urn form next to it, for example "request" then
        /// "urn:transaction:ion534-request". Errors come after the delivery notifications and the
        /// response comes last.
        /// </summary>
        private static readonly List<string> transactionOrderedList
            = new List<string>
                {
                    "request",
                    "urn:transaction:ion534-request",
                    "requestConfirmationDeliveryNotification",
                    "urn:transaction:ion534-receipt-date-confirmation-abonent",
                    "requestDeliveryNotification",
                    "urn:transaction:ion534-receipt-request-cu",
                    "urn:transaction:error",
                    "error",
                    "urn:transaction:error-notification",
                    "errorNotification",
                    "acceptanceResult",
                    "urn:transaction:ion534-acceptance-result-positive",
                    "urn:transaction:ion534-acceptance-result-negative",
                    "acceptanceResultDeliveryNotification",
                    "urn:transaction:ion534-receipt-acceptance-result-abonent",
                    "response",
                    "urn:transaction:ion534-response",
                    "responseDeliveryNotification",
                    "urn:transaction:ion534-receipt-response-abonent"
                };

        private readonly Fns534IonUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider;

        public FnsIon534PackageInfo(PackageInfoParams packageInfoParams)
            : base(packageInfoParams, transactionOrderedList)
        {
            userInterfaceTransactionNameProvider = new Fns534IonUserInterfaceTransactionNameProvider();
        }

        /// <summary>
        /// Null returns false and the same reference returns true, both before the comparison in
        /// PackageInfo runs.
        /// </summary>
        public bool Equals(FnsIon534PackageInfo obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return base.Equals(obj);
        }

        public static FnsIon534PackageInfo Create(ExternNewsItem newsItem)
        {
            return new FnsIon534PackageInfo(PackageInfoParams.Create(newsItem, null));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // A non-null object of another type becomes null through the as cast, so the typed
            // overload returns false for it.
            return Equals(obj as FnsIon534PackageInfo);
        }

        public override int GetHashCode()
        {
            // This matches Equals, which also defers to the base class, so equal packages hash
            // alike.
            return base.GetHashCode();
        }

        public override DCType DCType { get { return DCType.Ion; } }

        internal override string GetDocumentUserText()
        {
            return userInterfaceTransactionNameProvider.Get(TransactionName);
        }

        [Obsolete("ИОНа нет в интеграторском интерфейсе, а этот метод нужен только там, если получение ИОНа работает на списках")]
        internal override Job CreateRequestJob(IAccount account, PackageMark packageMark)
        {
            throw new NotImplementedException();
        }
    }
}
