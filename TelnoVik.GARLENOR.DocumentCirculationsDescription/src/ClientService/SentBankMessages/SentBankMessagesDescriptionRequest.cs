/*
 * Holds the parameters of one request for sent bank message descriptions: the organization, a
 * receipt-time period and a lower bound on confirmation time, all fixed at construction.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages
{
    public class SentBankMessagesDescriptionRequest
    {
        /// <summary>
        /// Stores the three DateTime values as passed, Kind included; nothing here converts them to
        /// UTC or checks that the period begin is not after its end.
        /// </summary>
        public SentBankMessagesDescriptionRequest(OrganizationId organizationId, DateTime periodBeginUTCReceiptDateTime, DateTime periodEndUTCReceiptDateTime, DateTime notLessThanConfirmationDateTime)
        {
            this.organizationId = organizationId;
            periodBeginReceiptUTCDateTime = periodBeginUTCReceiptDateTime;
            periodEndReceiptUTCDateTime = periodEndUTCReceiptDateTime;
            this.notLessThanConfirmationDateTime = notLessThanConfirmationDateTime;
        }

        /// <summary>
        /// Private, so only this class or reflection can call it; fields then stay at null and
        /// DateTime.MinValue.
        /// </summary>
        private SentBankMessagesDescriptionRequest()
        {
        }

        public OrganizationId OrganizationId
        {
            get { return organizationId; }
        }

        public DateTime NotLessThanConfirmationDateTime
        {
            get { return notLessThanConfirmationDateTime; }
        }

        public DateTime PeriodBeginReceiptUTCDateTime
        {
            get { return periodBeginReceiptUTCDateTime; }
        }

        public DateTime PeriodEndReceiptUTCDateTime
        {
            get { return periodEndReceiptUTCDateTime; }
        }

        private OrganizationId organizationId;
        private DateTime notLessThanConfirmationDateTime;
        private DateTime periodBeginReceiptUTCDateTime;
        private DateTime periodEndReceiptUTCDateTime;
    }
}
