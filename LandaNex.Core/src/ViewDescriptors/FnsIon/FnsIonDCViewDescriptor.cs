/*
 * Builds the list-view record for an ION request circulation, either from a row of FnsIonTable's
 * query or from a loaded IFnsIonDC. Both paths fill the same properties, map Status through
 * FnsIonDCStatusConverter, and take the receive time from a request acknowledgement first and from
 * a delivery notification of the request second. The Can* properties pass Status to
 * FnsIonDCAvailability, while the archive rules are decided here from the status alone.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsIon
{
	internal class FnsIonDCViewDescriptor : DCViewDescriptor, IFnsIonDCViewDescriptor
	{
		public FnsIonDCViewDescriptor(IRowValuesRetriever retriever, FnsIonTable table)
			: base(retriever, table)
		{
			Status = (FnsIonDCStatus) retriever.Get<ushort>(table.Status);
			DCUIStatus = FnsIonDCStatusConverter.GetDCStatus(Status);
			ServiceId = retriever.Get<ushort?>(table.ServiceId);
			ServiceDescription = retriever.Get<string>(table.ServiceDescription);
			BeginPeriod = retriever.Get<DateTime>(table.BeginPeriod);
			EndPeriod = retriever.Get<DateTime>(table.EndPeriod);
			// The acknowledgement time wins, and the delivery notification time is used only when
			// it is null. With no acknowledgement and a notification at 10:00 the result is 10:00;
			// with both missing it is null.
			var receiveDateTimeFromAck = retriever.Get<DateTime?>(table.ReceiveDateTimeFromOldAck);
			ReceiveDateTime = receiveDateTimeFromAck != null
				? receiveDateTimeFromAck
				: retriever.Get<DateTime?>(table.ReceiveDateTimeFromNewDelivNotify);
			ResponseFormat = retriever.Get<string>(table.ResponseFormat);
			RequestInn = retriever.Get<string>(table.RequestInn);
			RequestKpp = retriever.Get<string>(table.RequestKpp);
			TerritorialInspCode = retriever.Get<string>(table.TerritorialInspCode);
		}

		public FnsIonDCViewDescriptor(IFnsIonDC dc)
			: base(dc)
		{
			var ionRequest = dc.GetRequest();
			Status = dc.Status;
			// Narrowed to ushort to match the row path, where serviceId is read from a UInt16
			// column.
			ServiceId = (ushort)ionRequest.ServiceId;
			ServiceDescription = ionRequest.ServiceDescription;
			BeginPeriod = ionRequest.BeginPeriod;
			EndPeriod = ionRequest.EndPeriod;
			ReceiveDateTime = GetReceiveDateTime(dc);
			ResponseFormat = ionRequest.ResponseFormat;
			RequestInn = ionRequest.Inn;
			RequestKpp = ionRequest.Kpp.GetStringSafely();
			TerritorialInspCode = (dc.TerritorialInspection != null) ? dc.TerritorialInspection.SubjectId : null;
			DCUIStatus = FnsIonDCStatusConverter.GetDCStatus(Status);
		}

		public FnsIonDCStatus Status { get; private set; }
		public ushort? ServiceId { get; private set; }
		public string ServiceDescription { get; private set; }
		public DateTime BeginPeriod { get; private set; }
		public DateTime EndPeriod { get; private set; }
		public DateTime? ReceiveDateTime { get; private set; }
		public string ResponseFormat { get; private set; }
		public string RequestInn { get; private set; }
		public string RequestKpp { get; private set; }
		public string TerritorialInspCode { get; private set; }

        public override bool CanRemove
        { 
            get
            {
                return FnsIonDCAvailability.CanRemove(Status);
            }
        }

        public override bool IsAutoArchivable
        {
            get
            {
                // Only these four statuses allow automatic archiving.
                return Status == FnsIonDCStatus.DeliveredFailed ||
                       Status == FnsIonDCStatus.AcceptanceFailed ||
                       Status == FnsIonDCStatus.Response ||
                       Status == FnsIonDCStatus.Rejected;
            }
        }

        public override bool IsArchivable
        {
            get
            {
                // Every status except Sent and the three Checked results can be archived.
                return Status != FnsIonDCStatus.Sent              &&
                       Status != FnsIonDCStatus.CheckedOK         &&
                       Status != FnsIonDCStatus.CheckedErrors     &&
                       Status != FnsIonDCStatus.CheckedWarnings;
            }
        }

		public override DCType DCType
		{
			get { return DCType.Ion; }
		}

		public override bool CanCheck
		{
			get { return FnsIonDCAvailability.CanCheck(Status); }
		}

		public override bool CanSend
		{
            get { return FnsIonDCAvailability.CanSend(Status); }
		}

        public override bool CanPrint
        {
            get { return FnsIonDCAvailability.CanPrint(Status); }
        }

        /// <summary>
        /// Follows the same order as the two receive-time columns on the row path: the
        /// acknowledgement document's time if the circulation has one, else the time of the first
        /// delivery notification whose parent is the request, else null.
        /// </summary>
        private static DateTime? GetReceiveDateTime(IFnsIonDC dc)
		{
			var ack = dc.FindDocument<FnsIonRequestAcknowledgementDocument>();
			if (ack != null)
				return ack.ReceiveDateTime;
			var request = dc.GetRequest();
			var delivNotify = dc.DeliveryNotifications.FirstOrDefault(t => t.ParentDocument.Id == request.Id);
			// Only the first matching notification is checked, so if its time is empty the result
			// is null.
			if (delivNotify != null && delivNotify.ReceiveDateTime.HasValue)
				return delivNotify.ReceiveDateTime.Value;
			return null;
		}
	}
}
