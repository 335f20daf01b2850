/*
 * Loads descriptors for MNSReportDC circulations with one SQL query and turns each result row into
 * an FnsGprReportDCDescriptor. Create passes the query template, the package/DC groups and the
 * expected scalar column types to the query executor. It then reads each row positionally as id
 * text, status number and notification count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.FnsGpr
{
    public class FnsGprDCDescriptorFactory : IFnsGprDCDescriptorFactory, IDCDescriptorFactory<FnsGprReportDCDescriptor>
    {
        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;

        /// <summary>
        /// Before this text runs, {0} must be replaced with a condition. Grouping by id leaves one
        /// row per circulation, and max(dc.status) just picks that circulation's single status. The
        /// left join keeps circulations that have no documents: such a circulation gets one
        /// null-joined row, and the case expression turns it into 0. For example, two
        /// FnsGprNotification documents plus one other document give 2.
        /// </summary>
        private const string gprDCDescriptionSqlRequest = @"
select
	dc.id as dcId,
	max(dc.status) as status,
	sum(case when documents.documenttype = 'FnsGprNotification' then 1 else 0 end) as notificationCount
from dcs dc
left join documents on documents.dcid = dc.id
where dc.DCType = 'MNSReportDC' and {0}
group by dc.id";

        public FnsGprDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            // A null executor throws ArgumentNullException at construction rather than later in
            // Create.
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException("dcDescriptorQueryExecutor");
        }

        public List<FnsGprReportDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if (hibernateService == null)
            {
                throw new ArgumentNullException("hibernateService");
            }
            if (packageInfoDcGroups == null)
            {
                throw new ArgumentNullException("packageInfoDcGroups");
            }
            IEnumerable rows = dcDescriptorQueryExecutor.ExecuteSqlQuery(
                hibernateService,
                gprDCDescriptionSqlRequest,
                packageInfoDcGroups,
                new[]
                {
                    new ScalarReturn(NHibernateUtil.String, "dcId"),
                    new ScalarReturn(NHibernateUtil.Int32, "status"),
                    new ScalarReturn(NHibernateUtil.Int32, "notificationCount")
                });
            List<FnsGprReportDCDescriptor> list = new List<FnsGprReportDCDescriptor>();
            // Each row is an object array in the order of the ScalarReturn entries above.
            foreach (object[] row in rows)
            {
                // new Guid throws FormatException when the id text is not a valid GUID. The status
                // integer is cast to the enum without any range check.
                Guid dcid = new Guid((string)row[0]);
                Fns534ReportDCStatus status = (Fns534ReportDCStatus)row[1];
                // Only the presence of notifications is kept, so a count of 1 and a count of 5
                // both give true.
                bool hasNotificationDocument = (int)row[2] > 0;
                list.Add(new FnsGprReportDCDescriptor(dcid, status, hasNotificationDocument));
            }
            return list;
        }
    }
}
