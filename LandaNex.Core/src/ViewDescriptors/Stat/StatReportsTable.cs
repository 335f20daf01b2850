/*
 * Describes the list query for statistics report circulations: the SQL text plus typed scalar
 * columns keyed by the aliases it selects. The constructor's alias strings must match the SELECT,
 * such as stat_OKPO for the OKPO column.
 */
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Stat
{
	internal class StatReportsTable : DCTable
	{
		public StatReportsTable()
		{
			// Status maps as UInt16 and printDocumentStatus as Int32, which fixes the types
			// readers must request.
			Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
			FormName = CreateScalarReturn(NHibernateUtil.String, "formName");
			BeginPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "beginPeriod");
			EndPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "endPeriod");
			Okpo = CreateScalarReturn(NHibernateUtil.String, "stat_OKPO");
			Inn = CreateScalarReturn(NHibernateUtil.String, "inn");
			Kpp = CreateScalarReturn(NHibernateUtil.String, "kpp");
			OrgStatInspection = CreateScalarReturn(NHibernateUtil.String, "orgStatInspection");
			PrintDocumentStatus = CreateScalarReturn(NHibernateUtil.Int32, "printDocumentStatus");
		}

		/// <summary>
		/// The {0} slot takes an extra condition, joined with "and" to the statistics type filter.
		/// </summary>
		public override string GetSqlRequestTemplate()
		{
			// There is no filter on report presence, so a circulation without a StatReportDocument
			// still returns a row with null form and period columns. The printed form join also
			// requires the printed document's parent to be that report. Several matches in one
			// joined table yield several rows per circulation, which ordering by dc.id keeps
			// together.
			return @"
select
dc.id as id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isread,
dc.createTime as createTime,
dc.sendtime as sendtime,
dc.status as status,
insp_subj.subjectid as inspCode,
organization.organizationId as orgId,
organization.title as orgTitle,
organization.inn as inn,
organization.kpp as kpp,
opMeta.Value as opName,
organization.statInspection as orgStatInspection,
report.formName as formName,
report.beginperiod as beginPeriod,
report.endperiod as endPeriod,
report.stat_OKPO as stat_OKPO,
badDCInfos.id as criticalBadDCInfoId,
printDocument.PrintedForm_Status as printDocumentStatus

from dcs dc

left join documents report on (report.dcid = dc.id and report.documenttype = 'StatReportDocument')
left join subjects insp_subj on insp_subj.id = dc.inspectionid
left join organizations organization on organization.id = dc.OrganizationId
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.ParentDocumentId = report.Id and printDocument.DocumentType = 'PrintedFormDocument')

where dc.DCType = 'StatReportDC' and {0}

order by dc.id";
		}

		public ScalarReturn Status { get; private set; }
		public ScalarReturn FormName { get; private set; }
		public ScalarReturn FileName { get; private set; }
		public ScalarReturn BeginPeriod { get; private set; }
		public ScalarReturn EndPeriod { get; private set; }
		public ScalarReturn OrgStatInspection { get; private set; }
		public ScalarReturn Okpo { get; private set; }
		public ScalarReturn Inn { get; private set; }
		public ScalarReturn Kpp { get; private set; }
		public ScalarReturn PrintDocumentStatus { get; private set; }
	}
}
