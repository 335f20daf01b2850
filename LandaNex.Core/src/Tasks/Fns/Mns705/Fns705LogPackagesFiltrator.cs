/*
 * Adds report-specific rules and metrics to the generic package-log filter. Known names, the root
 * transaction, parent links and existence checks all use the Name properties of
 * MNSReportDC.TransactionTypes rather than string literals. Filter wraps the base filtering and
 * then submits metrics that compare the incoming groups with the filtered result. The nested
 * existence checker maps each transaction to a Fns534ReportDCStatus threshold, except protocol
 * signatures, which are judged by a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705
{
    public class Fns705LogPackagesFiltrator : LogPackagesFiltrator<Fns705PackageInfo>
    {
        [RoboContainer.Infection.ContainerConstructor]
        public Fns705LogPackagesFiltrator(TransactionsExistence<FnsDescriptor> transactionsExistence, IFns705MetricsSender fns705MetricsSender)
                        : base(transactionsExistence)
        {
        	this.fns705MetricsSender = fns705MetricsSender;
        }

        public Fns705LogPackagesFiltrator(IBadTransactionSelector badTransactionSelector,
                                          Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsDescriptor>>
                                              getDescriptors, IFns705MetricsSender fns705MetricsSender) : base(new Fns705Existence(badTransactionSelector, getDescriptors))
        {
        	this.fns705MetricsSender = fns705MetricsSender;
        }
		
		/// <summary>
		/// Metrics are sent only after base.Filter returns, and they receive both the original
		/// groups and the result so the two can be compared. If the base filter throws, no metrics
		/// are submitted.
		/// </summary>
		public override List<PackageInfoDCGroup> Filter(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDCGroups)
				        {
				var result = base.Filter(hibernateService, account, packageInfoDCGroups);
				fns705MetricsSender.SubmitRequestNewsMetrics(MetricsConstant.Event.Category.Fns705Reports, account, packageInfoDCGroups, result);
				return result;
				}
		
		protected override bool IsInitialTransaction(string transactionName)
        {
            return transactionName == MNSReportDC.TransactionTypes.Report.Name;
        }

        /// <summary>
        /// Uses if-chains because the names are property values rather than constants, which rules
        /// out a switch. ReportForChecking is known but not initial and has no entry here, so it
        /// throws like any unmapped name.
        /// </summary>
        protected override string GetParentTransaction(string transactionName)
        {
            var types = MNSReportDC.TransactionTypes;

            if(transactionName == types.ReportSignature.Name) return types.Report.Name;
            if(transactionName == types.ProviderProtocol.Name) return types.Report.Name;
            if(transactionName == types.Confirmation.Name) return types.Report.Name;
            if(transactionName == types.Protocol.Name) return types.Report.Name;
            if(transactionName == types.ConfirmationOrganizationSignature.Name) return types.Confirmation.Name;
            if(transactionName == types.ProtocolSignature.Name) return types.Protocol.Name;
            

            throw new ArgumentException("Для транзакции " + transactionName + " не удалось найти предшествующую транзакцию");
        }

        protected override bool IsUnknownTransaction(string transactionName)
        {
            return !KnownTransactions.Contains(transactionName);
        }

        /// <summary>
        /// Read once when the class is initialised. This is the only place ReportForChecking is
        /// listed, so it passes IsUnknownTransaction yet is absent from the parent and existence
        /// rules.
        /// </summary>
        private static readonly string[] KnownTransactions = new[]
        {
            MNSReportDC.TransactionTypes.ReportForChecking.Name,
            MNSReportDC.TransactionTypes.ProviderProtocol.Name,
            MNSReportDC.TransactionTypes.Report.Name,
            MNSReportDC.TransactionTypes.Confirmation.Name,
            MNSReportDC.TransactionTypes.ConfirmationOrganizationSignature.Name,
            MNSReportDC.TransactionTypes.ReportSignature.Name,
            MNSReportDC.TransactionTypes.Protocol.Name,
            MNSReportDC.TransactionTypes.ProtocolSignature.Name
        };

        #region Nested type: Fns705Existence

        public class Fns705Existence : TransactionsExistence<FnsDescriptor>
        {
            [RoboContainer.Infection.ContainerConstructor]
            public Fns705Existence(IBadTransactionSelector badTransactionSelector, IMnsDCDescriptorFactory dcDescriptorsFactory)
                : this(badTransactionSelector, dcDescriptorsFactory.Create)
            {
            }

            public Fns705Existence(IBadTransactionSelector badTransactionSelector,
                                   Func<INHibernateService, IList<PackageInfoDCGroup>, List<FnsDescriptor>> getDescriptors)
                : base(badTransactionSelector, getDescriptors)
            {
            }

            /// <summary>
            /// A null descriptor gives false for every name. Each status check is a &gt;=
            /// comparison, so the result follows the declared order of Fns534ReportDCStatus. Any
            /// name not tested below, including ReportForChecking, falls through to false.
            /// </summary>
            protected override bool ContainsTransaction(FnsDescriptor dcDescriptor, string transactionName)
            {
                if(dcDescriptor == null) return false;
                var status = dcDescriptor.Status;
                var types = MNSReportDC.TransactionTypes;

                if (transactionName == types.Report.Name
                    || transactionName == types.Confirmation.Name
                    || transactionName == types.ConfirmationOrganizationSignature.Name) 
                    return status >= Fns534ReportDCStatus.Sent;

                if (transactionName == types.ProviderProtocol.Name) 
                    return status >= Fns534ReportDCStatus.Delivered;

                if (transactionName == types.ReportSignature.Name) 
                    return status >= Fns534ReportDCStatus.Accepted;

                if (transactionName == types.Protocol.Name) 
                    return status >= Fns534ReportDCStatus.Processed;

                // Presence here means at least one protocol signature has been counted; status
                // plays no part.
                if (transactionName == types.ProtocolSignature.Name) 
                    return dcDescriptor.ReportProtocolSignatureCount > 0;
                
                return false;
            }
        }

        #endregion Nested type: Fns705Existence

        private readonly IFns705MetricsSender fns705MetricsSender;
    }
}
