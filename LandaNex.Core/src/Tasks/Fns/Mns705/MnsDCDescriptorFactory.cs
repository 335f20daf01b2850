/*
 * Loads descriptors for MNSReportDC circulations with one SQL query. For each circulation the
 * query counts the organization-representative signatures on its Protocol documents, and Create
 * wraps each row, together with the circulation's status, in an FnsDescriptor. FnsDescriptor is
 * declared in the same file.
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

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Mns705
{
    public class MnsDCDescriptorFactory : IMnsDCDescriptorFactory, IDCDescriptorFactory<FnsDescriptor>
    {
        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;

        /// <summary>
        /// Both joins are left joins that keep their filters in the ON clause. As a result, a
        /// circulation with no Protocol document, or with no matching signature, still yields a
        /// row, and count over the signature column skips the nulls such rows carry, giving 0. For
        /// example, one Protocol with two representative signatures and one signature of another
        /// type gives 2, and two Protocols with one representative signature each also give 2.
        /// </summary>
        private const string mnsDCDescriptionSqlRequest = @"select dc.id as dcId,
	max(dc.Status) as Status,
	count(protocolSign.signatureTypeName) as protocolSignaturesCount
from dcs dc
left join documents protocol on (dc.id=protocol.dcid and protocol.DocumentType='Protocol')
left join signatures protocolSign on (protocol.Id=protocolSign.DocumentId and protocolSign.signatureTypeName='organizationRepresentative')
where dc.DCType = 'MNSReportDC' and {0}
group by dc.id";

        public MnsDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException("dcDescriptorQueryExecutor");
        }

        public List<FnsDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if (hibernateService == null)
            {
                throw new ArgumentNullException("hibernateService");
            }
            if (packageInfoDcGroups == null)
            {
                throw new ArgumentNullException("packageInfoDcGroups");
            }
            // The column aliases in the scalar returns match the query's aliases
            // case-insensitively: "status" is passed although the query writes Status.
            IEnumerable rows = dcDescriptorQueryExecutor.ExecuteSqlQuery(
                hibernateService,
                mnsDCDescriptionSqlRequest,
                packageInfoDcGroups,
                new[]
                {
                    new ScalarReturn(NHibernateUtil.String, "dcId"),
                    new ScalarReturn(NHibernateUtil.Int32, "status"),
                    new ScalarReturn(NHibernateUtil.Int32, "protocolSignaturesCount")
                });
            List<FnsDescriptor> list = new List<FnsDescriptor>();
            foreach (object[] row in rows)
            {
                // new Guid throws FormatException for an id that is not valid GUID text. The
                // status integer is cast to the enum without any range check.
                Guid dcid = new Guid((string)row[0]);
                Fns534ReportDCStatus status = (Fns534ReportDCStatus)row[1];
                // The raw count is kept as it is, not reduced to a flag.
                int reportProtocolSignatureCount = (int)row[2];
                list.Add(new FnsDescriptor(dcid, status, reportProtocolSignatureCount));
            }
            return list;
        }
    }

    /// <summary>
    /// Pairs a circulation id with its FNS 534 status and the number of organization-representative
    /// signatures on its Protocol documents. The values are set only through the constructor.
    /// </summary>
    public class FnsDescriptor : DCDescriptor
    {
        public FnsDescriptor(Guid id, Fns534ReportDCStatus status, int reportProtocolSignatureCount)
            : base(id)
        {
            Status = status;
            ReportProtocolSignatureCount = reportProtocolSignatureCount;
        }

        public Fns534ReportDCStatus Status { get; private set; }

        public int ReportProtocolSignatureCount { get; private set; }
    }
}
