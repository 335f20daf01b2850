/*
 * Builds lightweight descriptors of FNS-534 report document circulations from one raw SQL query.
 * The executor receives the template, with its {0} slot, together with the package groups. It
 * returns one row per DC holding the status, the send time and counts of child notifications.
 * FilterPDByCircular turns each row into a Fns534ReportDCDescriptor with a send-time-empty flag,
 * the status and four has-notification flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public class Fns534ReportDCDescriptorFactory : IFns534ReportDCDescriptorFactory
    {
        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;
        /// <summary>
        /// The query returns one row per DC, and the inner join drops DCs that have no documents.
        /// Each left join matches only when the parent document has the listed type. A document has
        /// a single type, so at most one join matches per document row, and the counts do not
        /// multiply each other. For example, a DateConfirmationDocument with two children gives
        /// ConfNotifCount = 2. Status and SendTime are DC columns, so max() returns the single
        /// value shared by the group.
        /// </summary>
        private const string fnsReportDC534DescriptorsSqlString =
            @"
select dc.Id as DCId,
	max(dc.Status) as Status,
	max(dc.sendtime) as SendTime,
	count(confNotification.Id) as ConfNotifCount,
	count(acceptanceNotification.id) as AcceptanceNotifCount,
	count(processingNotification.id) as ProcessingNotifCount,
	count(acceptance2NdflNotification.id) as Acc2NdflNotifCount
from dcs dc
inner join documents document on dc.id = document.dcid
left outer join documents confNotification on document.id = confNotification.parentdocumentid and document.DocumentType = 'DateConfirmationDocument'
left outer join documents acceptanceNotification on document.id = acceptanceNotification.parentdocumentid 
and (document.DocumentType = 'AcceptanceResultPositiveDocument' or document.DocumentType = 'AcceptanceResultNegativeDocument')
left outer join documents processingNotification on document.id = processingNotification.parentdocumentid 
and (document.DocumentType = 'ProcessingResultPositiveDocument' or document.DocumentType = 'ProcessingResultNegativeDocument')
left outer join documents acceptance2NdflNotification on document.id = acceptance2NdflNotification.parentdocumentid 
and document.DocumentType = 'AcceptanceResult2NdflProtocolDocument'
where dc.DCType = 'Fns534ReportDC' and {0}
group by dc.id;";

        public Fns534ReportDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException(nameof(dcDescriptorQueryExecutor));
        }

        /// <summary>
        /// Both arguments must be non-null. The ScalarReturn entries assign NHibernate types to the
        /// SQL aliases in the same order that FilterPDByCircular reads them by index. The SQL, this
        /// array and those indexes must stay in step.
        /// </summary>
        public List<Fns534ReportDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));

            var result = dcDescriptorQueryExecutor.ExecuteSqlQuery(hibernateService, fnsReportDC534DescriptorsSqlString, packageInfoDcGroups,
                                                                   new[]
                                                                       {
                                                                           new ScalarReturn(NHibernateUtil.String, "DCId"),
                                                                           new ScalarReturn(NHibernateUtil.Int32, "Status"),
                                                                           new ScalarReturn(NHibernateUtil.DateTime, "SendTime"),
                                                                           new ScalarReturn(NHibernateUtil.Int32, "ConfNotifCount"),
                                                                           new ScalarReturn(NHibernateUtil.Int32, "AcceptanceNotifCount"),
                                                                           new ScalarReturn(NHibernateUtil.Int32, "ProcessingNotifCount"),
                                                                           new ScalarReturn(NHibernateUtil.Int32, "Acc2NdflNotifCount")
                                                                       });
            return FilterPDByCircular(result);
        }

        private List<Fns534ReportDCDescriptor> FilterPDByCircular(IEnumerable dcDescriptorRows)
        {
            var result = new List<Fns534ReportDCDescriptor>();
            foreach (object[] row in dcDescriptorRows)
            {
                // The id arrives as a string and is parsed into a Guid. A value that is not in
                // GUID format makes the Guid constructor throw FormatException.
                var dcId = (string) row[0];
                var dcStatus = (Fns534ReportDCStatus) row[1];
                // True when the grouped send time is null, meaning the DC has no send time
                // recorded.
                var dcLastDeliveryNotificationSendingDateIsEmpty1 = row[2] == null;

                // Any positive count becomes true. For example, a count of 3 gives true and a
                // count of 0 gives false.
                var withConfirmationPDDoc = (int) row[3] > 0;
                var withAcceptancePDDoc = (int) row[4] > 0;
                var withProcessingPDDoc = (int) row[5] > 0;
                var with2NdflAcceptancePdDoc = (int) row[6] > 0;

                result.Add(new Fns534ReportDCDescriptor(new Guid(dcId), dcLastDeliveryNotificationSendingDateIsEmpty1, dcStatus,
                                                        withConfirmationPDDoc, withAcceptancePDDoc, withProcessingPDDoc, with2NdflAcceptancePdDoc));
            }
            return result;
        }
    }
}
