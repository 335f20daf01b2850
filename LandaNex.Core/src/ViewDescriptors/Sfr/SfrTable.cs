/*
 * Describes the list query for SFR report circulations: the SQL text and the typed scalar columns
 * that readers use to pull values from each result row. Each ScalarReturn is created under the
 * alias the SELECT gives its column, so renaming an alias means changing both places.
 */
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Sfr
{
	internal class SfrTable : DCTable
	{
		internal SfrTable() : base()
		{
			// These types fix how values come back: status is UInt16 to match the ushort read, and
			// printDocumentStatus is Int32 to match the nullable int read.
			SfrRegistrationNumber = CreateScalarReturn(NHibernateUtil.String, "sfrRegistrationNumber");
			Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
			InspTitle = CreateScalarReturn(NHibernateUtil.String, "inspTitle");
			OrgInn = CreateScalarReturn(NHibernateUtil.String, "orgInn");
			OrgKpp = CreateScalarReturn(NHibernateUtil.String, "orgKpp");
			FormName = CreateScalarReturn(NHibernateUtil.String, "formName");
			PrintDocumentStatus = CreateScalarReturn(NHibernateUtil.Int32, "printDocumentStatus");
			BeginPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "beginperiod");
			EndPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "endperiod");
			CorrectionType = CreateScalarReturn(NHibernateUtil.String, "correctiontype");
		}

		/// <summary>
		/// Returns a template whose {0} slot takes an extra condition, joined with "and" to the SFR
		/// type filter.
		/// </summary>
		public override string GetSqlRequestTemplate()
		{
			// Every join is a left join, so a missing inspection, organization, metadata entry or
			// printed form just gives nulls. The report.id filter, however, drops circulations
			// that have no SfrReportDocument. A circulation with several matches in one joined
			// table appears more than once, and ordering by dc.id keeps its rows together.
			return @"
select
dc.id as id,
dc.creatorId as creatorId,
dc.IsArchived as isarchived,
dc.isread as isread,
dc.createTime as createTime,
dc.sendTime as sendtime,
report.beginperiod as beginperiod,
report.endperiod as endperiod,
report.Sfr_RegNumber as sfrRegistrationNumber,
report.Sfr_CorrectionType as correctiontype,
dc.Status as status,
inspection_subject.subjectid as inspCode,
inspection.title as inspTitle,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
organization.inn as orgInn,
organization.Kpp as orgKpp,
opMeta.Value as opName,
badDCInfos.id as criticalBadDCInfoId,
report.id as reportId,
report.formname as formName,
printDocument.PrintedForm_Status as printDocumentStatus

from dcs dc
    
left join documents report on (report.dcid = dc.id and report.DocumentType = 'SfrReportDocument')    
left join subjects inspection_subject on inspection_subject.id = dc.InspectionId
left join SfrInspections inspection on inspection.id = inspection_subject.id
left join organizations organization on organization.id = dc.OrganizationId
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join documents printDocument on (printDocument.dcid = dc.id and printDocument.DocumentType = 'PrintedFormDocument')

where dc.DCType = 'SfrReportDC' and {0}
and report.id is not null

order by dc.id";
		}

		/// <summary>
		/// These are set only in the constructor and are read-only to callers.
		/// </summary>
		public ScalarReturn SfrRegistrationNumber { get; private set; }
		public ScalarReturn Status { get; private set; }
		public ScalarReturn InspTitle { get; private set; }
		public ScalarReturn OrgInn { get; private set; }
		public ScalarReturn OrgKpp { get; private set; }
		public ScalarReturn FormName { get; private set; }
		public ScalarReturn PrintDocumentStatus { get; private set; }
		public ScalarReturn BeginPeriod { get; private set; }
		public ScalarReturn EndPeriod { get; private set; }
		public ScalarReturn CorrectionType { get; private set; }
	}
}
