/*
 * Filters letter log packages received through news. OuterFilter keeps incoming and outgoing
 * letters, and keeps news letters only when the news letter setting is on and the counterparty is
 * in the given upfr code set. The chain rules treat "letter" as the start and link other
 * transactions back to it, with existence checked by the nested LetterTransactionExistence. Filter
 * wraps the base filtering and submits Fns705 metrics comparing the groups before and after
 * filtering.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    /// <summary>
    /// Фильтрует всю пачку логов, полученных через новости www.fns.ru
    /// </summary>
    public class LetterLogPackagesFiltrator : LogPackagesFiltrator<LetterPackageInfo>
    {
        /// <summary>
        /// Reads the news letter switch once from settings; the existence checker gets the
        /// descriptor factory.
        /// </summary>
        public LetterLogPackagesFiltrator([NotNull] HashSet<string> upfrList, IKELiteCoreSettings settings, IBadTransactionSelector badTransactionSelector, IFns705MetricsSender fns705MetricsSender, ILetterDCDescriptorFactory dcDescriptorsFactory)
            : base(new LetterTransactionExistence(badTransactionSelector, dcDescriptorsFactory))
        {
            this.upfrList = upfrList;
            this.fns705MetricsSender = fns705MetricsSender;
            receiveNewsLetter = settings.NewsLetter.Enabled;
        }

        /// <summary>
        /// Lets the caller pass the descriptor-loading function and the news letter switch
        /// directly. A null upfrList throws ArgumentNullException.
        /// </summary>
        public LetterLogPackagesFiltrator([NotNull] HashSet<string> upfrList, [NotNull] Func<INHibernateService, IList<PackageInfoDCGroup>, List<LetterDCDescriptor>> getDCDescriptors, IBadTransactionSelector badTransactionSelector, IFns705MetricsSender fns705MetricsSender, bool receiveNewsLetter)
            : base(new LetterTransactionExistence(badTransactionSelector, getDCDescriptors))
        {
            this.upfrList = upfrList ?? throw new ArgumentNullException(nameof(upfrList));
            this.fns705MetricsSender = fns705MetricsSender;
            this.receiveNewsLetter = receiveNewsLetter;
        }

        public override List<PackageInfoDCGroup> Filter(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDCGroups)
        {
            var filteredPackageInfoDCGroups = base.Filter(hibernateService, account, packageInfoDCGroups);
            // The metrics receive both the input groups and the filtered result. They are
            // therefore sent after base filtering, and only if that filtering did not throw.
            fns705MetricsSender.SubmitRequestNewsMetrics(MetricsConstant.Event.Category.Fns705Letters, account, packageInfoDCGroups, filteredPackageInfoDCGroups);
            return filteredPackageInfoDCGroups;
        }

        protected override bool OuterFilter(LetterPackageInfo packageInfo)
        {
            // A NewsLetter from a counterparty in upfrList passes only when receiveNewsLetter is
            // true. An IncomingLetter passes regardless of counterparty. Any other subtype is
            // dropped.
            return (packageInfo.LetterDCSubType == "IncomingLetter" || packageInfo.LetterDCSubType == "OutgoingLetter") ||
                   (receiveNewsLetter && packageInfo.LetterDCSubType == "NewsLetter" && upfrList.Contains(packageInfo.CounterPartyId));
        }

        protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == "letter";
        }

        protected override string GetParentTransaction(string transactionType)
        {
            // Confirmation and every unlisted transaction hang off "letter". Asking for the parent
            // of "letter" itself throws, because it starts the chain.
            switch (transactionType)
            {
                case "confirmation":
                    return "letter";
                case "letter":
                    throw new ArgumentException("Для транзакции " + transactionType + " не удалось найти предшествующую транзакцию");
                default:
                    return "letter";
            }
        }

        private readonly HashSet<string> upfrList;
        private readonly IFns705MetricsSender fns705MetricsSender;
        private readonly bool receiveNewsLetter;

        private class LetterTransactionExistence : TransactionsExistence<LetterDCDescriptor>
        {
            [ContainerConstructor]
            public LetterTransactionExistence(IBadTransactionSelector badTransactionSelector, ILetterDCDescriptorFactory dcDescriptorsFactory)
                : base(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            public LetterTransactionExistence(IBadTransactionSelector badTransactionSelector, Func<INHibernateService, IList<PackageInfoDCGroup>, List<LetterDCDescriptor>> getDCDescriptors)
                : base(badTransactionSelector, getDCDescriptors)
            {
            }

            /// <summary>
            /// A letter counts as present when a descriptor exists and its status is anything but
            /// NotSended. A confirmation counts as present when there is no descriptor at all or
            /// the descriptor already holds a confirmation document. Any other name counts only if
            /// it is listed in the descriptor's UnknownTransactions, compared by exact string
            /// equality.
            /// </summary>
            protected override bool ContainsTransaction(LetterDCDescriptor dcDescriptor, string transactionName)
            {
                switch (transactionName)
                {
                    case "letter":
                        return dcDescriptor != null && dcDescriptor.Status != LetterDCStatus.NotSended;
                    case "confirmation":
                        return dcDescriptor == null || dcDescriptor.ContainsConfirmationDocument;
                    default:
                        return dcDescriptor != null && Array.Exists(dcDescriptor.UnknownTransactions, unknownTransaction => unknownTransaction == transactionName);
                }
            }
        }
    }
}
