/*
 * Describes the SQL query for ION request circulations and the typed columns that
 * FnsIonDCViewDescriptor reads from each row. The constructor registers one ScalarReturn per
 * alias, and each alias has to match a column alias in the template.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using System;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsIon
{
    internal class FnsIonTable : DCTable
    {
        public FnsIonTable()
        {
            Status = CreateScalarReturn(NHibernate.NHibernateUtil.UInt16, "status");
            // Read on the row path as ushort?, so the descriptor gets null when the column is
            // null.
            ServiceId = CreateScalarReturn(NHibernate.NHibernateUtil.UInt16, "serviceId");
            ServiceDescription = CreateScalarReturn(NHibernate.NHibernateUtil.String, "serviceDescription");
            BeginPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "beginPeriod");
            EndPeriod = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "endPeriod");
            // The two receive-time columns are kept apart so that the descriptor can prefer the
            // acknowledgement time and fall back to the delivery notification time.
            ReceiveDateTimeFromOldAck = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "receivedatetimeOldAck");
            ReceiveDateTimeFromNewDelivNotify = CreateScalarReturn(NHibernate.NHibernateUtil.DateTime, "receivedatetimeDelivNotify");
            ResponseFormat = CreateScalarReturn(NHibernate.NHibernateUtil.String, "responseFormat"); 
            RequestInn = CreateScalarReturn(NHibernate.NHibernateUtil.String, "requestInn");
            RequestKpp = CreateScalarReturn(NHibernate.NHibernateUtil.String, "requestKpp");
            TerritorialInspCode = CreateScalarReturn(NHibernate.NHibernateUtil.String, "terrInspCode");
        }

        public override string GetSqlRequestTemplate()
        {
            // The caller's condition replaces {0} and is joined to the FnsIonDC filter with "and".
            // The inner join requires a FnsIonRequestDocument in the circulation, and the left
            // joins turn a missing inspection, organization, operator name or critical bad-DC info
            // into nulls. The acknowledgement is matched by circulation id, while a delivery
            // notification is matched only when the request is its parent document, so
            // notifications for other documents in the circulation are not picked up.
            return @"
select
dc.id as id,
dc.creatorId as creatorId,
dc.sendtime as sendtime,
dc.isarchived as isarchived,
dc.isread as isread,
dc.status as status,
dc.createtime as createtime,
request.ion_serviceid as serviceid,
request.ion_servicedescription as servicedescription,
request.beginperiod as beginperiod,
request.endperiod as endperiod,
request.ion_responseformat as responseformat,
insp_subj.subjectid as inspCode,
territorialinspection_subject.subjectid as terrInspCode,
org.OrganizationId as orgId,
org.Title as orgTitle,
opMeta.Value as opName,
request.fns_inn as requestInn,
request.fns_kpp as requestKpp,
acknowledgements.receivedatetime as receivedatetimeOldAck,
notifications.receivedatetime as receivedatetimeDelivNotify,
badDCInfos.id as criticalBadDCInfoId

from dcs dc
join documents request on (request.dcid = dc.id and request.DocumentType = 'FnsIonRequestDocument')

left join subjects insp_subj on insp_subj.id = dc.inspectionid
left join subjects territorialinspection_subject on territorialinspection_subject.id = dc.territorialinspectionid
left join organizations org on org.id = dc.organizationid
left join badDCInfos on badDCInfos.documentCirculationId = dc.id and badDCInfos.IsCritical = 1
left join dcMetaInfos opMeta on opMeta.dcId = dc.id and opMeta.name = 'UserFullname'

left join documents acknowledgements on 
(acknowledgements.DocumentType='FnsIonRequestAcknowledgementDocument' and acknowledgements.DCId = dc.Id)

left join documents notifications on 
(notifications.DocumentType='DeliveryNotificationDocument' and notifications.ParentDocumentId = request.Id)

where dc.DCType='FnsIonDC' and {0}";
        }

        public ScalarReturn Status { get; private set; }
        public ScalarReturn ServiceId { get; private set; }
        public ScalarReturn ServiceDescription { get; private set; }
        public ScalarReturn BeginPeriod { get; private set; }
        public ScalarReturn EndPeriod { get; private set; }
        public ScalarReturn ReceiveDateTimeFromOldAck { get; private set; }
        public ScalarReturn ResponseFormat { get; private set; }
        public ScalarReturn RequestInn { get; private set; }
        public ScalarReturn RequestKpp { get; private set; }
        public ScalarReturn ReceiveDateTimeFromNewDelivNotify {get; set;}
        public ScalarReturn TerritorialInspCode { get; private set; }
    }
    
}
