using System;
using System.Collections.Generic;
using System.Globalization;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Trash;

namespace TelnoVik.Formats.Ion
{
    /// <summary>
    /// Information-service (ИОН) request to a tax office. Only the fields below are stored, as
    /// IonDocumentSerializer expects; the request details (service, response format, file id,
    /// creation date, file name, form id, information type) travel in the additional properties.
    /// </summary>
    [Serializable]
    public class IonDocument : IFnsDocument, IDocument
    {
        public IonDocument(IClassificationTrash classificationTrash, Form form, IPropertiesGetter getter)
            : this(classificationTrash, getter.ReportingPeriod, getter.IfnsCode, getter.MriCode, getter.TaxPayer,
                new TaxPayer(getter.AdditionalProperties.GetValueOrDefault("SenderName"), getter.SenderInn, getter.SenderKpp, null),
                new TaxPayer(getter.AdditionalProperties.GetValueOrDefault("SenderName"),
                    getter.AdditionalProperties.GetValueOrDefault("SenderInnInside"),
                    getter.AdditionalProperties.GetValueOrDefault("SenderKppInside"), null),
                getter.AdditionalProperties, form.Id, null)
        {
        }

        /// <summary>
        /// A zero gfv falls back to the "Gfv" property; a non-zero one is added as that property when
        /// it is missing, and so is the form's information type.
        /// </summary>
        public IonDocument(IClassificationTrash classificationTrash, DatePeriod period, string ifnsCode, string mriCode,
            TaxPayer taxPayer, TaxPayer sender, TaxPayer senderInside, IEnumerable<PropEntry> additionalProperties,
            int gfv, string fileName)
        {
            this.period = period;
            this.ifnsCode = ifnsCode;
            this.mriCode = string.IsNullOrEmpty(mriCode) ? null : mriCode;
            this.taxPayer = taxPayer;
            this.sender = sender;
            this.senderInside = senderInside;
            this.additionalProperties = new List<PropEntry>(additionalProperties ?? new PropEntry[0]);
            if (gfv != 0 && !this.additionalProperties.Contains("Gfv"))
                this.additionalProperties.Add(new PropEntry("Gfv", gfv.ToString()));
            if (gfv != 0 && classificationTrash != null && !this.additionalProperties.Contains(InfTypeKey))
                this.additionalProperties.Add(new PropEntry(InfTypeKey, classificationTrash.GetTypeInf(gfv)));
            if (fileName != null && !this.additionalProperties.Contains(FileNameKey))
                this.additionalProperties.Add(new PropEntry(FileNameKey, fileName));
        }

        public int Gfv
        {
            get
            {
                int gfv;
                int.TryParse(additionalProperties.GetValueOrDefault("Gfv"), out gfv);
                return gfv;
            }
        }

        public DocumentType DocType { get { return DocumentType.IonDocument; } }

        public List<PropEntry> AdditionalProperties { get { return additionalProperties; } }

        public TaxPayer TaxPayer { get { return taxPayer; } }

        public TaxPayer Sender { get { return sender; } }

        public TaxPayer SenderInside { get { return senderInside; } }

        public string SenderInn { get { return sender == null ? null : sender.Inn; } }

        public string SenderKpp { get { return sender == null ? null : sender.Kpp; } }

        public string MriCode { get { return mriCode; } }

        public string IfnsCode { get { return ifnsCode; } }

        /// <summary>
        /// A request names the office it goes to, so its КодНО is the inspection code.
        /// </summary>
        public string KodNo { get { return ifnsCode; } }

        public string InfType { get { return additionalProperties.GetValueOrDefault(InfTypeKey); } }

        /// <summary>
        /// Requests are neither primary nor corrective.
        /// </summary>
        public string PrizVidDoc { get { return null; } }

        public DatePeriod ReportingPeriod { get { return period; } }

        public DatePeriod Period { get { return period; } }

        public string ResponseFormat { get { return additionalProperties.GetValueOrDefault("ResponseFormat"); } }

        public string ServiceDescription { get { return additionalProperties.GetValueOrDefault("ServiceDescription"); } }

        public int ServiceId
        {
            get
            {
                int serviceId;
                int.TryParse(additionalProperties.GetValueOrDefault("ServiceId"), out serviceId);
                return serviceId;
            }
        }

        public string FileId { get { return additionalProperties.GetValueOrDefault("FileId"); } }

        public string FileName { get { return additionalProperties.GetValueOrDefault(FileNameKey); } }

        /// <summary>
        /// The ДатаДок of the request (dd.MM.yyyy); DateTime.MinValue when it is missing or unreadable.
        /// </summary>
        public DateTime CreateDate
        {
            get
            {
                DateTime createDate;
                DateTime.TryParseExact(additionalProperties.GetValueOrDefault("CreateDate"), new[] {"dd.MM.yyyy", "yyyy-MM-dd"},
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out createDate);
                return createDate;
            }
        }

        private const string InfTypeKey = "InfType";
        private const string FileNameKey = "Filename";

        private DatePeriod period;
        private string ifnsCode;
        private string mriCode;
        private TaxPayer taxPayer;
        private TaxPayer sender;
        private TaxPayer senderInside;
        private List<PropEntry> additionalProperties;
    }
}
