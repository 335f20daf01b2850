/*
 * Stores a pension-fund report's descriptor in fields that the constructor sets once and that
 * getters only read. The additional properties are copied into a list the document owns, and a
 * missing form id is recovered from them. DocType is fixed at construction.
 */
using System;
using System.Collections.Generic;

using Kontur.FormsClassification;

namespace TelnoVik.Formats.Pfr
{
    /// <summary>
    /// Descriptor of a pension-fund report (a bunch of one form). The fields are the ones
    /// PfrDocumentSerializer writes.
    /// </summary>
    [Serializable]
    public class PfrDocument : IDocument
    {
        /// <summary>
        /// A zero gfv falls back to the "Gfv" property, as in the other documents.
        /// </summary>
        public PfrDocument(string fileName, string formName, int bunchNumber, DatePeriod reportingPeriod, string regNumber,
            string correctionType, string formType, IEnumerable<PropEntry> additionalProperties, int gfv,
            string orgName, string inn, string kpp)
        {
            this.fileName = fileName;
            this.formName = formName;
            this.bunchNumber = bunchNumber;
            this.reportingPeriod = reportingPeriod;
            this.regNumber = regNumber;
            this.correctionType = correctionType;
            this.formType = formType;
            // A null argument gives an empty list, so AdditionalProperties is never null. The
            // getter returns this same list, so changes a caller makes to it stay in the document.
            this.additionalProperties = new List<PropEntry>(additionalProperties ?? new PropEntry[0]);
            this.gfv = gfv;
            // Example: gfv 0 with a "Gfv" entry of "1151001" gives 1151001, and an unparsable
            // entry leaves 0. A non-zero argument wins even when the entry differs, and no "Gfv"
            // entry is ever added.
            if (this.gfv == 0 && this.additionalProperties.Contains("Gfv"))
                int.TryParse(this.additionalProperties.GetValue("Gfv"), out this.gfv);
            this.orgName = orgName;
            this.inn = inn;
            this.kpp = kpp;
            // No other line sets docType, so DocType always returns PfrDocument.
            docType = DocumentType.PfrDocument;
        }

        public string FileName { get { return fileName; } }

        public string FormName { get { return formName; } }

        public int BunchNumber { get { return bunchNumber; } }

        public DatePeriod ReportingPeriod { get { return reportingPeriod; } }

        /// <summary>
        /// Registration number of the insurer in the fund.
        /// </summary>
        public string RegNumber { get { return regNumber; } }

        public string CorrectionType { get { return correctionType; } }

        public string FormType { get { return formType; } }

        public string OrgName { get { return orgName; } }

        public string Inn { get { return inn; } }

        public string Kpp { get { return kpp; } }

        public int Gfv { get { return gfv; } }

        public DocumentType DocType { get { return docType; } }

        public List<PropEntry> AdditionalProperties { get { return additionalProperties; } }

        private string fileName;
        private string formName;
        private int bunchNumber;
        private DatePeriod reportingPeriod;
        private string regNumber;
        private string correctionType;
        private string formType;
        private List<PropEntry> additionalProperties;
        private int gfv;
        private DocumentType docType;
        private string orgName;
        private string inn;
        private string kpp;
    }
}
