/*
 * Specialises the log package filter for PFR letter packages. "letter" is the initial transaction,
 * "letterAcknowledgement" has "letter" as its parent, and packages named "dcLastError" are
 * rejected by the outer filter. The nested existence check decides from a stored DC descriptor's
 * status whether a transaction has already happened. The container constructor takes a ready
 * existence check, and the other constructor builds one from a descriptor loader function and a
 * bad-transaction selector.
 */
using System;
using System.Collections.Generic;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    public class PfrLetterLogPackagesFiltrator : LogPackagesFiltrator<PfrLetterPackageInfo>
    {
        [ContainerConstructor]
        public PfrLetterLogPackagesFiltrator(TransactionsExistence<PfrLetterDCDescriptor> transactionsExistence)
            : base(transactionsExistence)
        {
        }

        /// <summary>
        /// Lets a caller supply the descriptor loader directly instead of going through
        /// IPfrLetterDCDescriptorFactory.
        /// </summary>
        public PfrLetterLogPackagesFiltrator([NotNull] Func<INHibernateService, IList<PackageInfoDCGroup>, List<PfrLetterDCDescriptor>> getDCDescriptors,
                                             IBadTransactionSelector badTransactionSelector)
            : base(new PfrLetterTransactionExistense(badTransactionSelector, getDCDescriptors))
        {
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == "letter";
        }

        protected override string GetParentTransaction(string transactionType)
        {
            if(transactionType == "letterAcknowledgement")
                return "letter";
            // Any transaction type other than "letterAcknowledgement" throws here, so a new
            // non-initial transaction type needs its own parent mapping.
            throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
        }

        protected override bool OuterFilter(PfrLetterPackageInfo packageInfo)
        {
            // Returns false only for "dcLastError" packages and true for every other transaction
            // name.
            return packageInfo.TransactionName != "dcLastError";
        }

        public class PfrLetterTransactionExistense : TransactionsExistence<PfrLetterDCDescriptor>
        {
            [ContainerConstructor]
            public PfrLetterTransactionExistense(IBadTransactionSelector badTransactionSelector,
                                                 IPfrLetterDCDescriptorFactory dcDescriptorsFactory)
                : base(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            public PfrLetterTransactionExistense(IBadTransactionSelector badTransactionSelector,
                                                 Func<INHibernateService, IList<PackageInfoDCGroup>, List<PfrLetterDCDescriptor>> getDCDescriptors)
                : base(badTransactionSelector, getDCDescriptors)
            {
            }

            protected override bool ContainsTransaction(PfrLetterDCDescriptor dcDescriptor, string transactionName)
            {
                // A DC with no descriptor is treated as having none of its transactions.
                if(dcDescriptor == null) return false;
                var dcStatus = dcDescriptor.Status;
                switch(transactionName)
                {
                case "letter":
                    // A letter counts as present once the status has moved on from New.
                    return dcStatus != PfrLetterDCStatus.New;
                case "letterAcknowledgement":
                    // Because && binds tighter than ||, Delivered is enough by itself, while
                    // Incoming also needs the acknowledgement document. Incoming without that
                    // document returns false.
                    return dcStatus == PfrLetterDCStatus.Delivered ||
                           dcStatus == PfrLetterDCStatus.Incoming && dcDescriptor.ContainsAcknowledgementDocument;
                default:
                    // Unrecognised transaction names are never reported as present.
                    return false;
                }
            }
        }
    }
}
