/*
 * Supplies the FNS 534 report rules to the generic log package filter: which transaction opens a
 * circulation, which types count as unknown, and which earlier transaction each type depends on.
 * The nested Fns534TransactionExistence decides whether a named transaction is already present for
 * a circulation, using the stored descriptor's status and notification flags. That checker reaches
 * the base filter through this class's constructor. GetParentTransactions returns two possible
 * parents only for the two abonent receipts whose parent may be either of two results; every other
 * type gets its single parent from GetParentTransaction.
 */
using System;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries.Report534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    /// <summary>
    /// Фильтрует события отчетов ФНС 534
    /// </summary>
    public class Fns534LogPackagesFiltrator : LogPackagesFiltrator<ExternFns534PackageInfo>
    {
        /// <summary>
        /// ContainerConstructor marks this constructor for RoboContainer; the existence checker is
        /// handed straight to the base filter.
        /// </summary>
        [ContainerConstructor]
        public Fns534LogPackagesFiltrator(Fns534TransactionExistence transactionsExistence)
            : base(transactionsExistence)
        {
        }

        /// <summary>
        /// Only report534-report starts a circulation; every other type needs a parent.
        /// </summary>
        protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == "urn:transaction:report534-report";
        }

        /// <summary>
        /// Any type without a Format4 name in TransactionTypes counts as unknown.
        /// </summary>
        protected override bool IsUnknownTransaction(string transactionName)
        {
            // Only a null Format4 name means unknown; any non-null name, even an empty one, counts
            // as known.
            return transactionTypes.FindFormat4(transactionName) == null;
        }

        /// <summary>
        /// A receipt for a result may follow either outcome of that result, so both are returned as
        /// possible parents.
        /// </summary>
        protected override string[] GetParentTransactions(string transactionType)
        {
            // Both acceptance outcomes are listed because the receipt type alone does not say
            // which of them came.
            if (transactionType == "urn:transaction:report534-receipt-acceptance-result-abonent")
                return new[] {"urn:transaction:report534-acceptance-result-positive", "urn:transaction:report534-acceptance-result-negative"};
            if (transactionType == "urn:transaction:report534-receipt-processing-result-abonent")
                return new[] {"urn:transaction:report534-processing-result-ok", "urn:transaction:report534-processing-result-precise"};

            // Every other type, including the 2-NDFL abonent receipt, goes to the base
            // implementation.
            return base.GetParentTransactions(transactionType);
        }

        /// <summary>
        /// Возвращает имя родительской транзакции для которой необходимо проверять наличие.
        /// </summary>
        protected override string GetParentTransaction(string transactionType)
        {
            // Maps each type to one direct parent, giving chains such as error-notification to
            // error to report534-report. The acceptance and processing abonent receipts are not
            // listed here because GetParentTransactions answers them, so passing them here throws.
            switch (transactionType)
            {
                case "urn:transaction:report534-receipt-report-cu":
                case "urn:transaction:report534-receipt-date-confirmation-abonent":
                case "urn:transaction:report534-acceptance-result-positive":
                case "urn:transaction:report534-acceptance-result-negative":
                case "urn:transaction:report534-processing-result-ok":
                case "urn:transaction:report534-processing-result-precise":
                case "urn:transaction:report534-acceptance-result-2ndfl":
                case "urn:transaction:error":
                    return "urn:transaction:report534-report";
                case "urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent":
                    return "urn:transaction:report534-acceptance-result-2ndfl";
                case "urn:transaction:error-notification":
                    return "urn:transaction:error";
                default:
                    // Any unlisted type, including report534-report itself, throws
                    // ArgumentException instead of returning null.
                    throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
            }
        }

        /// <summary>
        /// Static, so every filter instance shares this one lookup object.
        /// </summary>
        private static readonly TransactionTypes transactionTypes = new TransactionTypes();

        /// <summary>
        /// Проверка наличия транзакции для 534 события.
        /// </summary>
        public class Fns534TransactionExistence : TransactionsExistence<Fns534ReportDCDescriptor>
        {
            /// <summary>
            /// The base receives the factory's Create method as a delegate, not the factory itself.
            /// </summary>
            [ContainerConstructor]
            public Fns534TransactionExistence(IBadTransactionSelector badTransactionSelector, IFns534ReportDCDescriptorFactory dcDescriptorsFactory)
                : base(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            /// <summary>
            /// Status checks use >=, so a later status implies the earlier transactions arrived;
            /// the abonent's receipts are judged by the stored notification flags.
            /// </summary>
            protected override bool ContainsTransaction(Fns534ReportDCDescriptor dcDescriptor, string transactionName)
            {
                // With no stored descriptor, no transaction counts as present.
                if (dcDescriptor == null)
                    return false;
                var status = dcDescriptor.Status;
                switch (transactionName)
                {
                    case "urn:transaction:report534-report":
                        return status >= Fns534ReportDCStatus.Sent;
                    case "urn:transaction:report534-receipt-report-cu":
                        return status >= Fns534ReportDCStatus.Delivered;
                    // Abonent receipts ignore Status and read only their own flag, so a report can
                    // be Processed and still lack any of them.
                    case "urn:transaction:report534-receipt-date-confirmation-abonent":
                        return dcDescriptor.HasConfirmationNotification;
                    // All three result types share one status threshold, so once Status reaches
                    // Accepted, each of the three reports as present, whichever one actually
                    // arrived.
                    case "urn:transaction:report534-acceptance-result-positive":
                    case "urn:transaction:report534-acceptance-result-negative":
                    case "urn:transaction:report534-acceptance-result-2ndfl":
                        return status >= Fns534ReportDCStatus.Accepted;
                    case "urn:transaction:report534-receipt-acceptance-result-abonent":
                        return dcDescriptor.HasAcceptanceResultNotification;
                    case "urn:transaction:report534-receipt-acceptance-result-2ndfl-abonent":
                        return dcDescriptor.HasAcceptanceResult2NdflNotification;
                    // As with acceptance, once Status reaches Processed both processing outcomes
                    // count as present.
                    case "urn:transaction:report534-processing-result-ok":
                    case "urn:transaction:report534-processing-result-precise":
                        return status >= Fns534ReportDCStatus.Processed;
                    case "urn:transaction:report534-receipt-processing-result-abonent":
                        return dcDescriptor.HasProccessingResultNotification;
                    // Unlisted names, including error and error-notification, are never reported
                    // present.
                    default:
                        return false;
                }
            }
        }
    }
}
