/*
 * Defines the Fns534 report query: the two columns added to the shared report columns, and the SQL
 * that fills them. The query returns rows for circulations of type Fns534ReportDC inner-joined to
 * their 'Report' document, so a circulation without one yields no row. Inspection, organization,
 * operator name, critical bad-DC info and printed form are attached through left joins and are
 * null when absent.
 */
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    internal class Fns534ReportTable : FnsReportTable
    {
        public Fns534ReportTable()
        {
            // Aliases passed here must match the column aliases in the SQL template. The
            // descriptor reads status back as a ushort and casts it to Fns534ReportDCStatus.
            Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
            // The query counts ErrorMessageDocument and ErrorNotificationDocument rows per
            // circulation, and COALESCE turns a missing count into 0, so a circulation without
            // error documents yields 0 rather than null. The template's {0} slot takes an extra
            // condition joined with and.
            ErrorDocumentCount = CreateScalarReturn(NHibernateUtil.Int32, "errorDocumentCount");
        }

        public ScalarReturn Status { get; private set; }
        public ScalarReturn ErrorDocumentCount { get; private set; }

        // ReSharper disable once StringLiteralTypo
        public override string GetSqlRequestTemplate()
            => @"
select

dc.id as id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isRead,
dc.createtime as createtime,
dc.sendtime as sendtime,
dc.status as status,
report.beginPeriod as beginperiod,
report.endPeriod as endperiod,
inspection_subject.subjectid as inspCode,
territorialinspection_subject.subjectid as terrInspCode,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
opMeta.Value as opName,
report.formname as formname,
report.fns_contentlength as contentlength,
report.fns_knd as knd,
report.fns_prizviddok as prizviddok,
report.fns_ifnsCode as idpol,
report.fns_inn as reportInn,
report.fns_kpp as reportKpp,
report.fns_fullName as reportFullName,
badDCInfos.id as criticalBadDCInfoId,
printDocument.PrintedForm_Status as printDocumentStatus,
COALESCE(errorDocument.docCount, 0) as errorDocumentCount

from dcs dc

join documents report on (report.dcid = dc.id and report.DocumentType = 'Report')

left join subjects inspection_subject on inspection_subject.id = dc.inspectionId
left join organizations organization on organization.id = dc.organizationId
left join subjects territorialinspection_subject on territorialinspection_subject.id = dc.territorialinspectionid
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.ParentDocumentId = report.Id and printDocument.DocumentType = 'PrintedFormDocument')
left join (select dcid, count(*) as docCount 
		from documents
		where documents.DocumentType ='ErrorMessageDocument' or documents.DocumentType='ErrorNotificationDocument'
		group by dcId) errorDocument
	on errorDocument.dcid = dc.id

where dc.DCType='Fns534ReportDC' and {0}";
    }
}
