/*
 * Defines the PFR report query and its column handles. Bunch and protocol documents are both
 * left-joined, so one circulation can produce several rows, one per bunch/protocol pairing. Rows
 * are ordered by circulation id, which keeps all rows of a circulation next to each other for the
 * factory to gather into a single view.
 */
using NHibernate;
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr
{
	internal class PfrTable : DCTable
	{
		internal PfrTable()
		{
			// Each alias string must match the select list. The bunch and protocol Guids come back
			// null on rows that lack that document.
			PfrRegistrationNumber = CreateScalarReturn(NHibernateUtil.String, "pfrRegistrationNumber");
			Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
			BeginPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "beginPeriod");
			EndPeriod = CreateScalarReturn(NHibernateUtil.DateTime, "endPeriod");
			InspTitle = CreateScalarReturn(NHibernateUtil.String, "inspTitle");
			OrgInn = CreateScalarReturn(NHibernateUtil.String, "orgInn");
			OrgKpp = CreateScalarReturn(NHibernateUtil.String, "orgKpp");
			ProtocolId = CreateScalarReturn(NHibernateUtil.Guid, "protocolId");
			ProtocolSendTime = CreateScalarReturn(NHibernateUtil.DateTime, "protocolSendTime");
			IsAffirmative = CreateScalarReturn(NHibernateUtil.Boolean, "isAffirmative");
			BunchId = CreateScalarReturn(NHibernateUtil.Guid, "bunchId");
			FormName = CreateScalarReturn(NHibernateUtil.String, "formName");
			FormType = CreateScalarReturn(NHibernateUtil.String, "formType");
			CorrectionType = CreateScalarReturn(NHibernateUtil.String, "correctionType");
		}

		/// <summary>
		/// For example, a circulation with two bunches and one protocol yields two rows. One with
		/// only a protocol yields a single row with null bunch columns, and one with neither is
		/// dropped by the final condition. The protocol join accepts any of four document types.
		/// {0} takes the caller's condition after the PFRReportDC type filter. Inspection,
		/// organization, operator name and critical error info are optional left joins.
		/// </summary>
		public override string GetSqlRequestTemplate()
		{
			return @"
select
dc.id as id,
dc.creatorId as creatorId,
dc.isarchived as isarchived,
dc.isread as isread,
dc.createTime as createTime,
dc.sendtime as sendtime,
dc.Pfr_RegNumber as pfrRegistrationNumber,
dc.Pfr_periodOtchStart as beginPeriod,
dc.Pfr_periodOtchFinish as endPeriod,
dc.Status as status,
inspection_subject.subjectid as inspCode,
inspection.title as inspTitle,
organization.OrganizationId as orgId,
organization.Title as orgTitle,
organization.inn as orgInn,
organization.Kpp as orgKpp,
opMeta.Value as opName,
badDCInfos.id as criticalBadDCInfoId,
protocol.id as protocolId,
protocol.pfrprotocol_isaffirmative as isaffirmative,
protocol.senddatetime as protocolSendTime,
bunch.id as bunchId,
bunch.formname as formName,
bunch.pfr_formtype as formtype,
bunch.pfr_correctiontype as correctiontype

from dcs dc
left join documents bunch on (bunch.dcid = dc.id and bunch.documenttype = 'PFRBunchDocument')
left join documents protocol on (protocol.dcid = dc.id and protocol.documenttype in ('PFRReportProtocolDocument', 'PFRReportProtocolCheckDocument', 'PFRReportProtocolRefinementNoticeDocument', 'PFRReportDeclineNoticeDocument'))
left join subjects inspection_subject on inspection_subject.id = dc.InspectionId
left join pfrinspections inspection on inspection.id = inspection_subject.id
left join organizations organization on organization.id = dc.OrganizationId
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'

where dc.DCType = 'PFRReportDC' and {0}
and ((bunch.id is not null) or (protocol.id is not null))

order by dc.id";
		}

		public ScalarReturn PfrRegistrationNumber { get; private set; }
		public ScalarReturn Status { get; private set; }
		public ScalarReturn BeginPeriod { get; private set; }
		public ScalarReturn EndPeriod { get; private set; }
		public ScalarReturn InspTitle { get; private set; }
		public ScalarReturn OrgInn { get; private set; }
		public ScalarReturn OrgKpp { get; private set; }
		/// <summary>
		/// Protocol columns describe the protocol document on this row, if there is one.
		/// </summary>
		public ScalarReturn ProtocolId { get; private set; }
		public ScalarReturn ProtocolSendTime { get; private set; }
		public ScalarReturn IsAffirmative { get; private set; }
		/// <summary>
		/// Bunch columns carry the form name, form type and correction type of the bunch document
		/// on this row.
		/// </summary>
		public ScalarReturn BunchId { get; private set; }
		public ScalarReturn FormName { get; private set; }
		public ScalarReturn FormType { get; private set; }
		public ScalarReturn CorrectionType { get; private set; }
	}
}
