/*
 * Loads summary rows for PFR report DCs with one raw SQL query and turns each row into a
 * PfrReportDCDescriptor. The query text with its {0} placeholder, the package groups and five
 * scalar column mappings go to the query executor together. Each returned row is an object array
 * read by position, in the same order as the mappings. A DC counts as having a protocol receipt
 * when its protocol document has any child document or any signature.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    /// <summary>Фабрика обработчиков строк из запроса "pfrReportDcDescriptorsSqlString"</summary>
    public class PfrDCDescriptorFactory : IPfrDCDescriptorFactory
    {
        public PfrDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException(nameof(dcDescriptorQueryExecutor));
        }

        public List<PfrReportDCDescriptor> Create([NotNull] INHibernateService hibernateService, [NotNull] IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if(hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));

            if(packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));

            // The order of the ScalarReturn mappings fixes the array indices read below: dcId 0,
            // status 1, sendtime 2, notice count 3, signature count 4. Reordering one side
            // requires reordering the other.
            var dcDescriptors = dcDescriptorQueryExecutor.ExecuteSqlQuery(hibernateService,
                                                                          pfrReportDcDescriptorsSqlString,
                                                                          packageInfoDcGroups,
                                                                          new ScalarReturn(NHibernateUtil.String, "dcId"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "status"),
                                                                          new ScalarReturn(NHibernateUtil.DateTime, "sendtime"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "ProtocolRefinementNoticeReceiptDocumentCount"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "ProtocolSignaturesCount"));

            var result = new List<PfrReportDCDescriptor>();
            foreach(object[] dcDescriptor in dcDescriptors)
            {
                var dcId = (string)dcDescriptor[0];
                // The boxed Int32 is unboxed straight into the enum, which succeeds only if the
                // enum's underlying type is int.
                var status = (PFRReportDCStatus)dcDescriptor[1];
                // Only whether max(sendtime) is null is kept; the actual time value is discarded.
                var sendTimeIsNull = (DateTime?)dcDescriptor[2] == null;
                var noticeReceiptCount = (int)dcDescriptor[3];
                var protocolSignaturesCount = (int)dcDescriptor[4];
                var hasProtocolReceipt = HasProtocolReceipt(noticeReceiptCount, protocolSignaturesCount);
                // The Guid constructor throws FormatException if the id text is not in a Guid
                // format.
                result.Add(new PfrReportDCDescriptor(new Guid(dcId), sendTimeIsNull, status, hasProtocolReceipt));
            }

            return result;
        }

        /// <summary>
        /// Either count above zero is enough. For example, 0 notice receipts and 2 signatures gives
        /// true; only 0 and 0 gives false.
        /// </summary>
        private bool HasProtocolReceipt(int noticeReceiptCount, int protocolSignaturesCount)
            => noticeReceiptCount > 0 || protocolSignaturesCount > 0;

        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;

        /// <summary>
        /// The left joins keep DCs that have no documents. The DocumentType condition inside each
        /// join means only children and signatures of protocol documents are counted. Because count
        /// skips nulls, a DC with no protocol document gets 0 in both columns. Both joins hang off
        /// the same document, so the two counts can multiply each other's rows; that affects only
        /// the size of the numbers, not the above-zero test.
        /// </summary>
        private const string pfrReportDcDescriptorsSqlString = @"
select 
	dc.id as dcId, 
	max(dc.status) as status, 
	max(dc.sendtime) as sendtime,
	count(protocolRefDocNoticeReceipt.id) as ProtocolRefinementNoticeReceiptDocumentCount,
	count(signature.id) as ProtocolSignaturesCount
from dcs dc 
left join documents document on dc.id = document.dcid
left join documents protocolRefDocNoticeReceipt on document.id = protocolRefDocNoticeReceipt.parentdocumentid 
and document.DocumentType = 'PFRReportProtocolDocument'
left join signatures signature on document.id = signature.DocumentId 
and document.DocumentType = 'PFRReportProtocolDocument'
where dc.DCType = 'PFRReportDC' and {0}
group by dc.id";
    }
}
