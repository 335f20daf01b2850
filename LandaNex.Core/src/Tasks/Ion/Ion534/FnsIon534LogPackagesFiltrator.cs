/*
 * Filters Ion534 log packages by transaction chain. The base LogPackagesFiltrator is given a
 * FnsIon534TransactionExistence, and this class supplies the overrides it needs: which transaction
 * starts a chain, which names are unknown, and which earlier transaction each one follows. The
 * nested existence checker decides whether a transaction already happened for a document
 * circulation. It does this by comparing the descriptor's status against a threshold or by reading
 * a notification flag. One constructor serves the container; the other builds the checker from a
 * descriptor-loading function and a bad transaction selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Ion534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion.Ion534
{
    /// <summary>
    /// Фильтрует события ион 534
    /// </summary>
    public class FnsIon534LogPackagesFiltrator : LogPackagesFiltrator<FnsIon534PackageInfo>
    {
        [ContainerConstructor]
        public FnsIon534LogPackagesFiltrator(FnsIon534TransactionExistence transactionsExistence)
            : base(transactionsExistence)
        {
        }

        /// <summary>
        /// Builds the existence checker directly from a descriptor-loading function instead of the
        /// container-provided factory.
        /// </summary>
        public FnsIon534LogPackagesFiltrator([NotNull] Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsIonDCDescriptor>> getDCDescriptors, IBadTransactionSelector badTransactionSelector)
            : base(new FnsIon534TransactionExistence(badTransactionSelector, getDCDescriptors))
        {
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            // Only the ion534 request is treated as the start of a chain.
            return transactionName == "urn:transaction:ion534-request";
        }

        protected override bool IsUnknownTransaction(string transactionName)
        {
            // A name counts as known only if it equals one of the public string constants on
            // FnsIon534KEApiConstants.TransactionTypes.
            return !KnownTransactions.Contains(transactionName);
        }

        // типы транзакций, для которых можно определить родительскую транзакцию
        private static readonly string[] KnownTransactions = typeof(FnsIon534KEApiConstants.TransactionTypes).GetPublicConstantsFor<string>().ToArray();

        protected override string[] GetParentTransactions(string transactionType)
        {
            // The abonent receipt for the acceptance result may follow either the positive or the
            // negative acceptance result, so it gets two candidate parents. Every other type uses
            // the base lookup.
            if (transactionType == "urn:transaction:ion534-receipt-acceptance-result-abonent")
                return new[] {"urn:transaction:ion534-acceptance-result-positive", "urn:transaction:ion534-acceptance-result-negative"};

            return base.GetParentTransactions(transactionType);
        }

        /// <summary>
        /// Возвращает имя родительской транзакции для которой необходимо проверять наличие.
        /// </summary>
        protected override string GetParentTransaction(string transactionType)
        {
            // Maps each follow-up transaction to the single transaction it must come after. The
            // receipts, both acceptance results and the response follow the request, and the
            // abonent receipt of the response follows the response. Any other name, including the
            // request itself, throws ArgumentException.
            switch (transactionType)
            {
                case "urn:transaction:ion534-receipt-date-confirmation-abonent":
                case "urn:transaction:ion534-receipt-request-cu":
                case "urn:transaction:ion534-acceptance-result-positive":
                case "urn:transaction:ion534-acceptance-result-negative":
                case "urn:transaction:ion534-response":
                    return "urn:transaction:ion534-request";
                case "urn:transaction:ion534-receipt-response-abonent":
                    return "urn:transaction:ion534-response";
                default:
                    throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
            }
        }

        /// <summary>
        /// Проверка наличия транзакции для 534 события.
        /// </summary>
        public class FnsIon534TransactionExistence : TransactionsExistence<FnsIonDCDescriptor>
        {
            /// <summary>
            /// Container constructor: the descriptor factory's Create method becomes the function
            /// that loads descriptors for package groups.
            /// </summary>
            [ContainerConstructor]
            public FnsIon534TransactionExistence(IBadTransactionSelector badTransactionSelector, IFnsIonDCDescriptorFactory dcDescriptorsFactory)
                : base(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            public FnsIon534TransactionExistence(IBadTransactionSelector badTransactionSelector, Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsIonDCDescriptor>> getDCDescriptors)
                : base(badTransactionSelector, getDCDescriptors)
            {
            }

            protected override bool ContainsTransaction(FnsIonDCDescriptor dcDescriptor, string transactionName)
            {
                // A missing descriptor means no transaction of any kind is recorded for the
                // document circulation.
                if (dcDescriptor == null)
                    return false;
                var status = dcDescriptor.Status;
                // Status cases use >= against a threshold, so any status at or past it counts. The
                // request needs Sent, the cu receipt Delivered, both acceptance results Accepted
                // and the response Response. The abonent receipts are checked through their own
                // notification flags instead.
                switch (transactionName)
                {
                    case "urn:transaction:ion534-request":
                        return status >= FnsIonDCStatus.Sent;
                    case "urn:transaction:ion534-receipt-date-confirmation-abonent":
                        return dcDescriptor.HasConfirmationNotification;
                    case "urn:transaction:ion534-receipt-request-cu":
                        return status >= FnsIonDCStatus.Delivered;
                    case "urn:transaction:ion534-acceptance-result-positive":
                    case "urn:transaction:ion534-acceptance-result-negative":
                        return status >= FnsIonDCStatus.Accepted;
                    case "urn:transaction:ion534-receipt-acceptance-result-abonent":
                        return dcDescriptor.HasAcceptanceResultNotification;
                    case "urn:transaction:ion534-response":
                        return status >= FnsIonDCStatus.Response;
                    case "urn:transaction:ion534-receipt-response-abonent":
                        return dcDescriptor.HasResponseNotification;
                    default:
                        // Names not listed here are reported as absent.
                        return false;
                }
            }
        }
    }
}
