/*
 * Tells whether a package's transaction is already known, either as a recorded bad transaction or
 * as a valid transaction in the circulation's descriptor. Init loads both sources for the given
 * package groups and must come before any Contains call. Subclasses decide from a descriptor
 * whether a named transaction exists.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public abstract class TransactionsExistence<TDCDescriptor> : ITransactionsExistence
        where TDCDescriptor : DCDescriptor
    {
        /// <summary>
        /// Wraps the loader function in a DCDescriptorsDictionary, so subclasses only have to
        /// supply how descriptors are loaded.
        /// </summary>
        protected TransactionsExistence(IBadTransactionSelector badTransactionSelector,
                                        Func<INHibernateService, IList<PackageInfoDCGroup>, List<TDCDescriptor>>
                                            getDCDescriptors)
            : this(badTransactionSelector, new DCDescriptorsDictionary<TDCDescriptor>(getDCDescriptors))
        {
        }

        protected TransactionsExistence(IBadTransactionSelector badTransactionSelector,
                                        IDCDescriptorsDictionary<TDCDescriptor> dcDescriptorsDictionary)
        {
            this.badTransactionSelector = badTransactionSelector;
            this.dcDescriptorsDictionary = dcDescriptorsDictionary;
        }

        public virtual void Init(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            // Descriptors are loaded only for the circulations in these groups; any other
            // circulation gets a null descriptor later.
            dcDescriptorsDictionary.Init(hibernateService, packageInfoDcGroups);
            badTransactionSelector.Init(hibernateService);
        }

        public bool Contains(PackageInfo packageInfo)
        {
            // Both checks run even when the first is true, so the effects and exceptions of both
            // always occur.
            var containsBad = ContainsBad(packageInfo);
            var containsValid = ContainsValid(packageInfo);
            return containsBad || containsValid;
        }

        public bool ContainsValid(Guid dcId, string transactionName)
        {
            // FindDescriptor returns null for an unknown circulation, so ContainsTransaction
            // implementations must handle a null descriptor.
            var dcDescriptor = dcDescriptorsDictionary.FindDescriptor(dcId);
            return ContainsTransaction(dcDescriptor, transactionName);
        }

        /// <summary>
        /// Subclasses can override this to decide validity from more than the circulation id and
        /// transaction name.
        /// </summary>
        protected virtual bool ContainsValid(PackageInfo packageInfo)
        {
            return ContainsValid(packageInfo.DCId, packageInfo.TransactionName);
        }

        private bool ContainsBad(PackageInfo packageInfo)
        {
            // The bad check matches by package id, while the valid check matches by transaction
            // name.
            var packages = badTransactionSelector.GetTransactions(packageInfo.DCId);
            return packages.Contains(packageInfo.PackageId);
        }

        protected abstract bool ContainsTransaction(TDCDescriptor dcDescriptor, string transactionName);

        private readonly IBadTransactionSelector badTransactionSelector;
        private readonly IDCDescriptorsDictionary<TDCDescriptor> dcDescriptorsDictionary;
    }
}
