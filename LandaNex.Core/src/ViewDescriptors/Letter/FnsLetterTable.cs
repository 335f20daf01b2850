/*
 * Defines the SQL and column handles used to list FNS letter circulations. Each handle name
 * matches an alias in the query, which lets FnsLetterDCViewDescriptor read the values from each
 * row.
 */
using NHibernate;
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	public class FnsLetterTable : LetterTable
	{
		public FnsLetterTable()
		{
			// Each alias must equal a select alias in GetSqlRequestTemplate. The status is read as
			// UInt16 and later cast to LetterDCStatus.
			Sender = CreateScalarReturn(NHibernateUtil.String, "sender");
			SenderTitle = CreateScalarReturn(NHibernateUtil.String, "senderTitle");
			Recipient = CreateScalarReturn(NHibernateUtil.String, "recipient");
			RecipientTitle = CreateScalarReturn(NHibernateUtil.String, "recipientTitle");
			Status = CreateScalarReturn(NHibernateUtil.UInt16, "status");
		}

		/// <summary>
		/// Returns a template whose {0} receives an extra condition, combined with the LetterDC
		/// type filter. The inner join on the LetterDocument drops circulations that lack one.
		/// Contacts, organization, operator name and critical error info are left joins, so their
		/// columns come back null when missing. inspCode is selected as a constant null, and
		/// COALESCE turns a missing attachment count into 0.
		/// </summary>
		public override string GetSqlRequestTemplate()
		{
			return @"
select

dc.id,
dc.creatorId as creatorId,
dc.isarchived,
dc.isread,
dc.createtime,
dc.SendTime,
null as inspCode,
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
sender.contactid as sender,
sender.title as senderTitle,
recipient.contactid as recipient,
recipient.title as recipientTitle,
badDCInfos.id as criticalBadDCInfoId

from dcs dc

join documents letterDocument on (letterDocument.DCId = dc.id and letterDocument.DocumentType = 'LetterDocument')
left join letterContacts sender on sender.id = dc.letter_senderid
left join letterContacts recipient on recipient.id = dc.letter_recipientid
left join organizations org on org.id = dc.organizationid
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join (select dcId, count(*) as attachsCount from documents where documents.DocumentType = 'LetterAttachmentDocument' group by dcId) attachmentsInfo
on attachmentsInfo.dcid = dc.id

where dc.DCType='LetterDC' and {0}";
		}

		public ScalarReturn Sender { get; private set; }
		public ScalarReturn SenderTitle { get; private set; }
		public ScalarReturn Recipient { get; private set; }
		public ScalarReturn RecipientTitle { get; private set; }
		public ScalarReturn Status { get; private set; }
	}
}
