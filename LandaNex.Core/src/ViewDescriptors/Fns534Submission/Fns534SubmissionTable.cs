/*
 * Describes the SQL query for Fns534 submission circulations and the typed columns read from its
 * rows. The constructor registers one ScalarReturn per submission-specific alias, and
 * Fns534SubmissionDCViewDescriptor reads the values back through these properties. For a value to
 * be found, an alias has to match a column alias in the template.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Table;
using System;
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fns534Submission
{
    public class Fns534SubmissionTable : DCTable
    {
        public Fns534SubmissionTable()
        {
            // The NHibernate type chosen here sets the CLR type the descriptor receives: Status is
            // UInt16 and is read as ushort, while PrintDocumentStatus is Int32 and is read as
            // int?.
            BeginPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "beginperiod");
            EndPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "endperiod");
            FormName = CreateScalarReturn(NHibernate.NHibernateUtil.String, "formName");
            IfnsCode = CreateScalarReturn(NHibernate.NHibernateUtil.String, "ifnsCode");
            Knd = CreateScalarReturn(NHibernate.NHibernateUtil.String, "knd");
            PrintDocumentStatus = CreateScalarReturn(NHibernate.NHibernateUtil.Int32, "printDocumentStatus");
            PrizVidDok = CreateScalarReturn(NHibernate.NHibernateUtil.String, "prizviddok");
            Status = CreateScalarReturn(NHibernate.NHibernateUtil.UInt16, "status");
            SubmissionInn = CreateScalarReturn(NHibernate.NHibernateUtil.String, "submissionInn");
            SubmissionKpp = CreateScalarReturn(NHibernate.NHibernateUtil.String, "submissionKpp");
            TaxPayerFullName = CreateScalarReturn(NHibernate.NHibernateUtil.String, "submissionTaxPayerFullName");
            TerritorialInspCode = CreateScalarReturn(NHibernate.NHibernateUtil.String, "terrInspCode");
        }

        public override String GetSqlRequestTemplate()
        {
            // The template ends with "and {0}", so the caller's condition is added to the DCType
            // filter rather than replacing it. The inner join on the submission document drops
            // circulations that have none, while the left joins turn a missing inspection,
            // organization, operator name, critical bad-DC info or printed form into null columns.
            // The error subquery counts ErrorMessageDocument and ErrorNotificationDocument rows
            // per circulation, so two messages plus one notification give 3, and COALESCE turns no
            // match into 0.
            return @"
select

dc.id as id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isRead,
dc.createtime as createtime,
dc.sendtime as sendtime,
dc.status as status,
submission.beginPeriod as beginperiod,
submission.endPeriod as endperiod,
inspection_subject.subjectid as inspCode,
territorialinspection_subject.subjectid as terrInspCode,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
opMeta.Value as opName,
submission.formname as formname,
submission.fns_prizviddok as prizviddok,
submission.fns_ifnsCode as ifnsCode,
submission.fns_inn as submissionInn,
submission.fns_knd as knd,
submission.fns_kpp as submissionKpp,
submission.fns_fullName as submissionTaxPayerFullName,
badDCInfos.id as criticalBadDCInfoId,
printDocument.PrintedForm_Status as printDocumentStatus,
COALESCE(errorDocument.docCount, 0) as errorDocumentCount

from dcs dc

join documents submission on (submission.dcid = dc.id and submission.DocumentType = 'Fns534SubmissionDocument')

left join subjects inspection_subject on inspection_subject.id = dc.inspectionId
left join organizations organization on organization.id = dc.organizationId
left join subjects territorialinspection_subject on territorialinspection_subject.id = dc.territorialinspectionid
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.ParentDocumentId = submission.Id and printDocument.DocumentType = 'PrintedFormDocument')
left join (select dcid, count(*) as docCount 
		from documents
		where documents.DocumentType ='ErrorMessageDocument' or documents.DocumentType='ErrorNotificationDocument'
		group by dcId) errorDocument
	on errorDocument.dcid = dc.id

where dc.DCType='Fns534SubmissionDC' and {0}";
        }

        public ScalarReturn BeginPeriod { get; private set; }

        public ScalarReturn EndPeriod { get; private set; }

        public ScalarReturn FormName { get; private set; }

        public ScalarReturn IfnsCode { get; private set; }

        public ScalarReturn Knd { get; set; }

        public ScalarReturn PrintDocumentStatus { get; private set; }

        public ScalarReturn PrizVidDok { get; private set; }

        public ScalarReturn Status { get; set; }

        public ScalarReturn SubmissionInn { get; private set; }

        public ScalarReturn SubmissionKpp { get; private set; }

        public ScalarReturn TaxPayerFullName { get; set; }

        public ScalarReturn TerritorialInspCode { get; private set; }

    }
}
