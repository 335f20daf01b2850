/*
 * SQL and column handles for listing PFR letter circulations, which feed
 * PfrLetterDCViewDescriptor.
 */
using NHibernate;
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	public class PfrLetterTable : LetterTable
	{
		public PfrLetterTable()
		{
			// These aliases must match direction, pfrOrgRegNum, status and inspTitle in the query
			// below.
			Direction = CreateScalarReturn(NHibernateUtil.String, "direction");
			PfrOrgRegNum = CreateScalarReturn(NHibernateUtil.String, "pfrOrgRegNum");
			Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
			InspectionTitle = CreateScalarReturn(NHibernateUtil.String, "inspTitle");
		}

		/// <summary>
		/// The organization is reached through pfrorganizations and then organizations on the same
		/// id. The inspection code is reached through pfrinspections and then subjects in the same
		/// way, so any of these columns is null when a link is missing. As in the FNS query, the
		/// letter document join is inner and the attachment count defaults to 0. {0} takes the
		/// caller's extra condition after the PfrLetterDC type filter.
		/// </summary>
		public override string GetSqlRequestTemplate()
		{
			return @"
select
dc.id,
dc.creatorId creatorId,
dc.isarchived,
dc.isread,
dc.createtime,
dc.SendTime,
dc.letter_receivetime as receiveTime,
letterDocument.letter_Topic as topic,
letterDocument.letter_Category as category,
dc.Status,
COALESCE(attachmentsInfo.attachsCount, 0) as attachs,
org.title as orgTitle,
org.OrganizationId as orgId,
org.inn as orgInn,
org.kpp as orgKpp,
opMeta.Value as opName,

dc.pfrLetter_direction as direction,
dc.Pfr_RegNumber as pfrOrgRegNum,
insp_subj.subjectid as inspCode,
pfrInspection.title as inspTitle,
badDCInfos.id as criticalBadDCInfoId

from dcs dc

join documents letterDocument on (letterDocument.DCId = dc.id and letterDocument.DocumentType = 'LetterDocument')

left join pfrorganizations pfrOrg on pfrOrg.id = dc.organizationid
left join organizations org on org.id = pfrOrg.id

left join pfrinspections pfrInspection on pfrInspection.id = dc.inspectionid
left join subjects insp_subj on insp_subj.id = pfrInspection.id
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join (select dcId, count(*) as attachsCount from documents where documents.DocumentType = 'LetterAttachmentDocument' group by dcId) attachmentsInfo
on attachmentsInfo.dcid = dc.id

where dc.DCType='PfrLetterDC' and {0}";
		}

		public ScalarReturn Direction { get; private set; }
		public ScalarReturn PfrOrgRegNum { get; private set; }
		public ScalarReturn Status { get; private set; }
		public ScalarReturn InspectionTitle { get; private set; }
	}
}
