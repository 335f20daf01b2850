/*
 * A persistent document circulation for a statistical report, holding its status, organization and
 * inspection and giving access to the documents attached to it. The action permissions and the UI
 * status are all derived from Status through StatReportDCAvailability and
 * CommonDCStatusConvertersFacade, so setting Status is what changes what may be done.
 * Delivery-notification lookups use the time-ordered list from FindDocumentsTimeOrdered and treat
 * the last match as the latest.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    [DCType(DCType.Stat)]
    public class StatReportDC : DC, IStatReportDC
    {
        public StatReportDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportDC()
        {
        }

        public override bool CanRemove { get { return StatReportDCAvailability.CanRemove(Status); } }
        public override bool CanCheck { get { return StatReportDCAvailability.CanCheck(Status); } }
        public override bool CanSend { get { return StatReportDCAvailability.CanSend(Status); } }
        /// <summary>
        /// Follows the same rule as CanSend, but additionally allows sending from CheckedErrors.
        /// </summary>
        public override bool CanSendWithErrors { get { return StatReportDCAvailability.CanSend(Status, true); } }
        public override DCUIStatus UIStatus { get { return CommonDCStatusConvertersFacade.GetDCStatus(Status); } }

        public StatReportDCStatus Status { get; set; }

        public IStatReportDocument GetReport()
        {
            return this.GetDocument<IStatReportDocument>();
        }

        public System.Collections.Generic.IList<IDeliveryNotificationDocument> FindDeliveryNotifications()
        {
            return this.FindDocumentsTimeOrdered<IDeliveryNotificationDocument>();
        }

        public IOrganization Organization { get; set; }
        public Inspection Inspection { get; set; }
        public IDocument MainDocument { get { return GetReport(); } }

        public IProviderProtocol ProviderProtocol
        {
            // Returns the most recent provider check-result document attached to the circulation.
            get { return FindLatestDocument<StatReportProviderProtocolDocument>(); }
        }

        public IDeliveryNotificationDocument FindProtocolV1DeliveryNotificationDocument(Guid parentDocumentId)
        {
            // Because the list is time-ordered, LastOrDefault yields the newest notification for
            // the given V1 protocol, or null. A notification without a parent fails the type test,
            // since `is` on null is false, so its Id is never read.
            return FindDeliveryNotifications().LastOrDefault(dn => IsProtocolV1(dn.ParentDocument) && dn.ParentDocument.Id == parentDocumentId);
        }

        public IDeliveryNotificationDocument FindProtocolV2DeliveryNotificationDocument(Guid parentDocumentId)
        {
            return FindDeliveryNotifications().LastOrDefault(dn => IsProtocolV2(dn.ParentDocument) && dn.ParentDocument.Id == parentDocumentId);
        }

        protected override IOrganization OrganizationInner { get { return Organization; } }

        /// <summary>
        /// V1 and V2 protocols are told apart only by runtime type, so a new protocol document
        /// class has to be added to one of these checks before it can be found.
        /// </summary>
        private bool IsProtocolV1(IDocument document)
        {
            return document is StatReportProtocolPositiveDocument || document is StatReportProtocolNegativeDocument;
        }

        private bool IsProtocolV2(IDocument document)
        {
            return document is StatReportProtocolV2PositiveDocument
                || document is StatReportProtocolV2NegativeDocument
                || document is StatReportProtocolV2ConditionalPositiveDocument
                || document is StatReportProtocolV2RejectDocument;
        }

        /// <summary>
        /// Static Field descriptors, each pairing this class with a property name and a type; the
        /// one for Status is declared as int.
        /// </summary>
        public static readonly Field StatusField = new Field(typeof(StatReportDC), "Status", typeof(int));
        public static readonly Field OrganizationIdField = new Field(typeof(StatReportDC), "Organization", typeof(Organization));
        public static readonly Field InspectionField = new Field(typeof(StatReportDC), "Inspection", typeof(StatInspection));
    }
}
