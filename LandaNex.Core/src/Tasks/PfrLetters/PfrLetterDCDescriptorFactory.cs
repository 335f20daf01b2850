/*
 * Builds PfrLetterDCDescriptor objects from one SQL query over the dcs and documents tables. The
 * query text and package groups go to IDCDescriptorQueryExecutor, and each returned row of id,
 * send time, status and acknowledgement count becomes one descriptor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    public class PfrLetterDCDescriptorFactory : IPfrLetterDCDescriptorFactory
    {
        public PfrLetterDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException(nameof(dcDescriptorQueryExecutor));
        }

        public List<PfrLetterDCDescriptor> Create(
            INHibernateService hibernateService,
            IList<PackageInfoDCGroup> packageInfoDcGroups
        )
        {
            // Both arguments throw ArgumentNullException when null.
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));
            IEnumerable dcDescriptorSqlQuery = dcDescriptorQueryExecutor.ExecuteSqlQuery(
                hibernateService,
                pfrLetterDCDescriptorSqlRequest,
                packageInfoDcGroups,
                new[]
                    {
                        new ScalarReturn(NHibernateUtil.String, "dcId"),
                        new ScalarReturn(NHibernateUtil.DateTime, "sendtime"),
                        new ScalarReturn(NHibernateUtil.Int32, "status"),
                        new ScalarReturn(NHibernateUtil.Int32, "acknowledgementsCount")
                    }
                );
            var result = new List<PfrLetterDCDescriptor>();
            // Rows are read by position in the order of the scalar returns above, so that list and
            // the select columns must stay aligned.
            foreach (object[] arr in dcDescriptorSqlQuery)
            {
                var dcId = (string)arr[0];
                var sendTimeIsNull = arr[1] == null;
                // The status integer is cast straight to PfrLetterDCStatus, so stored values must
                // match the enum's numbers.
                var status = (PfrLetterDCStatus)arr[2];
                var acknowledgementsCount = (int)arr[3];
                // The id arrives as text and is parsed by the Guid constructor, which throws
                // FormatException on malformed text. Any count above zero sets the flag, so 2
                // becomes true and 0 becomes false.
                result.Add(new PfrLetterDCDescriptor(new System.Guid(dcId), sendTimeIsNull, status, acknowledgementsCount > 0));
            }
            return result;
        }

        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;

        /// <summary>
        /// The {0} placeholder stands for the where condition, and the text is passed to the
        /// executor with the package groups. The inner join drops DCs without documents. Because
        /// ack joins on the same document id, the count is the number of the DC's documents of the
        /// acknowledgement type.
        /// </summary>
        private static readonly string pfrLetterDCDescriptorSqlRequest =
            @"
select
	dc.id as dcId,
	max(dc.sendtime) as sendtime,
	max(dc.status) as status,
	count(ack.id) as acknowledgementsCount
from dcs dc
inner join documents doc on (doc.dcid = dc.id and dc.dctype = '" + DCDiscriminators.PfrLetterDC + @"')
left join documents ack on (ack.id = doc.id and ack.documenttype='PfrLetterAcknowledgementDocument')
where {0}
group by dc.id";
    }
}
