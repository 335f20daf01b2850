/*
 * Keeps an information-service request in plain fields. The constructor sets them once, and
 * read-only properties return them. The single period field backs both Period and ReportingPeriod.
 * Members with no field behind them return fixed values, so this model carries no form id,
 * inspection-office subdivision code, information type or document-kind sign.
 */
using System;
using System.Collections.Generic;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Ion
{
    /// <summary>
    /// Information-service request in the older model: the request details are fields of their own
    /// (as IonDocumentOldSerializer writes them) and there are no additional properties.
    /// </summary>
    [Serializable]
    public class IonDocumentOld : IDocument
    {
        /// <summary>
        /// fileId arrives already parsed as a Guid and createDate as a DateTime. IonDocument
        /// instead keeps both as strings among its additional properties.
        /// </summary>
        public IonDocumentOld(IClassificationProvider classificationProvider, int serviceId, string serviceDescription,
            DatePeriod period, string ifnsCode, TaxPayer taxPayer, TaxPayer sender, string responseFormat, Guid fileId,
            DateTime createDate)
        {
            this.serviceId = serviceId;
            this.serviceDescription = serviceDescription;
            this.period = period;
            this.ifnsCode = ifnsCode;
            this.taxPayer = taxPayer;
            this.sender = sender;
            this.responseFormat = responseFormat;
            this.fileId = fileId;
            this.createDate = createDate;
        }

        /// <summary>
        /// The older model does not keep the form id.
        /// </summary>
        public int Gfv { get { return 0; } }

        public DocumentType DocType { get { return DocumentType.IonDocument; } }

        /// <summary>
        /// A new empty list is built on each call, so any entries a caller adds to it are lost.
        /// </summary>
        public List<PropEntry> AdditionalProperties { get { return new List<PropEntry>(); } }

        public int ServiceId { get { return serviceId; } }

        public string ServiceDescription { get { return serviceDescription; } }

        public DatePeriod Period { get { return period; } }

        public DatePeriod ReportingPeriod { get { return period; } }

        public string IfnsCode { get { return ifnsCode; } }

        /// <summary>
        /// This model stores none of these three values, so they always read as null.
        /// </summary>
        public string MriCode { get { return null; } }

        public string InfType { get { return null; } }

        public string PrizVidDoc { get { return null; } }

        public TaxPayer TaxPayer { get { return taxPayer; } }

        public TaxPayer Sender { get { return sender; } }

        public string ResponseFormat { get { return responseFormat; } }

        public Guid FileId { get { return fileId; } }

        public DateTime CreateDate { get { return createDate; } }

        private int serviceId;
        private string serviceDescription;
        private DatePeriod period;
        private string ifnsCode;
        private TaxPayer taxPayer;
        private TaxPayer sender;
        private string responseFormat;
        private Guid fileId;
        private DateTime createDate;
    }
}
