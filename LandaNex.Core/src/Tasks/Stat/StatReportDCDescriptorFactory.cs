/*
 * Builds lightweight descriptors of statistics report circulations from one raw SQL query run
 * through the descriptor query executor. Each result row gives the circulation id and status,
 * whether a send time exists, and whether confirmation, v1 protocol and v2 protocol notifications
 * exist. The query's WHERE clause has a {0} slot, and the string is passed to the executor
 * together with the package info groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    public class StatReportDCDescriptorFactory : IStatReportDCDescriptorFactory
    {
        public StatReportDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException("dcDescriptorQueryExecutor");
        }

        public List<StatReportDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if(hibernateService == null) throw new ArgumentNullException("hibernateService");
            if(packageInfoDcGroups == null) throw new ArgumentNullException("packageInfoDcGroups");
            // The scalar returns list the SQL aliases in select-list order, because rows are read
            // by position below: 0 is the id, 1 the status, 2 the send time, and 3 to 5 the
            // counts.
            IEnumerable query = dcDescriptorQueryExecutor.ExecuteSqlQuery(hibernateService,
                                                                          statDescriptorsSqlString,
                                                                          packageInfoDcGroups,
                                                                          new ScalarReturn(NHibernateUtil.String, "dcId"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "status"),
                                                                          new ScalarReturn(NHibernateUtil.DateTime, "sendTime"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "confNotificationCount"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "protocolNotificationCount"),
                                                                          new ScalarReturn(NHibernateUtil.Int32, "protocolV2NotificationCount"));
            var descriptors = new List<StatReportDCDescriptor>();
            foreach(object[] row in query)
            {
                // The id comes back as a string and is parsed with new Guid, which throws
                // FormatException on a malformed value.
                string dcId = (string)row[0];
                // The stored integer is cast directly to the enum.
                StatReportDCStatus dcStatus = (StatReportDCStatus)row[1];
                bool sendTimeIsNull = row[2] == null;
                // Counts become flags. For example, a confNotificationCount of 2 gives
                // hasConfirmation true, and 0 gives false.
                bool hasConfirmation = (int)row[3] > 0;
                bool hasProtocolV1 = (int)row[4] > 0;
                bool hasProtocolV2 = (int)row[5] > 0;
                descriptors.Add(new StatReportDCDescriptor(new Guid(dcId), sendTimeIsNull, dcStatus, hasConfirmation, hasProtocolV1, hasProtocolV2));
            }
            return descriptors;
        }

        /// <summary>
        /// Each circulation's documents are left-joined to their child documents, and the parent's
        /// DocumentType decides which count a child falls into. count(column) ignores the nulls
        /// from unmatched joins, so each count is the number of children under parents of that
        /// kind. Grouping by dc.id, with max over status and sendtime, collapses the
        /// one-row-per-document join back to one row per circulation. The inner join leaves out
        /// circulations that have no documents.
        /// </summary>
        private const string statDescriptorsSqlString = @"
select
	dc.id as dcId,
	max(dc.status) as status,
	max(dc.sendtime) as sendTime,
	count(confNotification.Id) as confNotificationCount,
	count(protocolNotification.id) as protocolNotificationCount,
	count(protocolV2Notification.id) as protocolV2NotificationCount
from dcs dc
inner join documents document on dc.id = document.dcid
left outer join documents confNotification on document.id = confNotification.parentdocumentid and document.DocumentType = 'StatReportDateConfirmationDocument'
left outer join documents protocolNotification on document.id = protocolNotification.parentdocumentid 
and (document.DocumentType = 'StatReportProtocolPositiveDocument' or document.DocumentType = 'StatReportProtocolNegativeDocument')
left outer join documents protocolV2Notification on document.id = protocolV2Notification.parentdocumentid 
and (document.DocumentType = 'StatReportProtocolV2PositiveDocument' or document.DocumentType = 'StatReportProtocolV2NegativeDocument' or document.DocumentType = 'StatReportProtocolV2ConditionalPositiveDocument')
where dc.DCType = 'StatReportDC' and {0}
group by dc.id";

        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;
    }
}
