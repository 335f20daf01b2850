/*
 * Builds one FnsIonDescriptor-style summary for each circulation row returned by a single grouped
 * SQL query. Create checks its arguments and hands the SQL template and the package groups to the
 * injected query executor, together with six typed scalar columns. It then maps each result row
 * into an FnsIonDCDescriptor holding the DC id, whether the send time is null, the status and
 * three flags for whether each kind of notification exists. The factory holds no state beyond the
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class FnsIonDCDescriptorFactory : IFnsIonDCDescriptorFactory
    {
        [NotNull]
        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;
        /// <summary>
        /// Each left join attaches child documents, matched by parentdocumentid, of a parent
        /// document whose own type is the named one. Because the type conditions exclude one
        /// another, a document row matches at most one join. For example, a DC whose
        /// DateConfirmationDocument has two children gets confirmationNotificationCount 2 and 0 for
        /// the others. The dc columns go through max so they can be selected next to group by
        /// dc.id. The inner join drops circulations that have no documents. {0} is left unfilled
        /// here, and the executor receives the template along with the package groups.
        /// </summary>
        private const string fnsIonDCsDescriptorsSqlRequest = @"
select dc.id as dcId,
	max(dc.status) as status,
	max(dc.sendtime) as sendtime,
	count(confirmationNotification.id) as confirmationNotificationCount,
	count(acceptanceNotification.id) as acceptanceNotificationCount,
	count(responseNotification.id) as responseNotificationCount
from dcs dc
inner join documents document on (dc.id = document.dcid and dc.dctype = 'FnsIonDC')
left outer join documents confirmationNotification on 
(document.id = confirmationNotification.parentdocumentid and document.DocumentType = 'DateConfirmationDocument')
left outer join documents acceptanceNotification on (document.id = acceptanceNotification.parentdocumentid 
and (document.DocumentType = 'AcceptanceResultPositiveDocument' or document.DocumentType = 'AcceptanceResultNegativeDocument'))
left outer join documents responseNotification on (document.id = responseNotification.parentdocumentid and document.DocumentType = 'FnsIonResponseDocument')
where {0}
group by dc.id";

        public FnsIonDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException("dcDescriptorQueryExecutor");
        }

        public List<FnsIonDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if(hibernateService == null)
                throw new ArgumentNullException("hibernateService");
            if(packageInfoDcGroups == null)
                throw new ArgumentNullException("packageInfoDcGroups");
            // The six ScalarReturn entries fix the column types and their order, which matches the
            // o[0]..o[5] indexes read below, so adding or reordering a column means changing both.
            var queryResult = dcDescriptorQueryExecutor.ExecuteSqlQuery(hibernateService, fnsIonDCsDescriptorsSqlRequest, packageInfoDcGroups,
                                                                        new ScalarReturn(NHibernateUtil.String, "dcId"),
                                                                        new ScalarReturn(NHibernateUtil.Int32, "status"),
                                                                        new ScalarReturn(NHibernateUtil.DateTime, "sendtime"),
                                                                        new ScalarReturn(NHibernateUtil.Int32, "confirmationNotificationCount"),
                                                                        new ScalarReturn(NHibernateUtil.Int32, "acceptanceNotificationCount"),
                                                                        new ScalarReturn(NHibernateUtil.Int32, "responseNotificationCount"));

            var result = new List<FnsIonDCDescriptor>();
            foreach(object[] o in queryResult)
            {
                var dcId = (string)o[0];
                // Status comes back as Int32 and is unboxed into the enum; new Guid below throws
                // if dcId is null or not a GUID string.
                var status = (FnsIonDCStatus)o[1];
                // Only whether sendtime is null is kept; its value is dropped.
                var sendTimeIsNull = o[2] == null;
                var confirmationNotificationExists = (int)o[3] > 0;
                var acceptanceNotificationExists = (int)o[4] > 0;
                var responseNotificationExists = (int)o[5] > 0;
                result.Add(new FnsIonDCDescriptor(new Guid(dcId), sendTimeIsNull, status, confirmationNotificationExists, acceptanceNotificationExists, responseNotificationExists));
            }

            return result;
        }
    }
}
