/*
 * Captures a document's form, period, payer and file attributes as an XML-serializable object with
 * value equality. The main constructor normalizes empty strings to null, copies the additional
 * properties and resolves Gfv. The parameterless constructor lets the XML serializer fill the
 * properties afterwards. Equals and GetHashCode both cover every public property, so an instance
 * used as a dictionary key or set member must not be mutated meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Kontur.FormsClassification;

namespace TelnoVik.Formats.Fss
{
    [Serializable]
    public class FssDocument : IEquatable<FssDocument>, IDocument
    {
        /// <summary>
        /// Every string except shortFormName turns "" into null, while periodCode and
        /// reportingPeriod are stored unchanged. Setters skip this normalization, so a property
        /// later set to "" compares unequal to one built from "".
        /// </summary>
        public FssDocument(string formName, string shortFormName, int periodCode, DatePeriod reportingPeriod, string periodDescription, string numCorr,
            string name, string inn, string kpp, string ogrn, string regNum, string dopNum, string kpsNum, string upoln, string fileName,
            IEnumerable<PropEntry> additionalProperties, int gfv)
        {
            this.formName = NullIfEmptyString(formName);
            // An empty short name falls back to the normalized form name: ("Report", "") gives
            // "Report" for both, and ("", "") gives null for both.
            this.shortFormName = string.IsNullOrEmpty(shortFormName) ? NullIfEmptyString(formName) : shortFormName;
            this.periodCode = periodCode;
            this.reportingPeriod = reportingPeriod;
            this.numCorr = NullIfEmptyString(numCorr);
            this.name = NullIfEmptyString(name);
            this.inn = NullIfEmptyString(inn);
            this.kpp = NullIfEmptyString(kpp);
            this.ogrn = NullIfEmptyString(ogrn);
            this.regNum = NullIfEmptyString(regNum);
            this.dopNum = NullIfEmptyString(dopNum);
            this.kpsNum = NullIfEmptyString(kpsNum);
            this.upoln = NullIfEmptyString(upoln);
            this.periodDescription = NullIfEmptyString(periodDescription);
            this.fileName = NullIfEmptyString(fileName);
            // A null sequence yields an empty list, and the copy keeps later changes to the
            // caller's sequence out of this document.
            this.additionalProperties = new List<PropEntry>(additionalProperties ?? new PropEntry[0]);
            this.gfv = gfv;
            // Only a gfv of 0 falls back to the "Gfv" property, which is parsed straight into the
            // field. TryParse writes 0 on failure, so "abc" leaves Gfv at 0, while "42" sets it to
            // 42.
            if (this.gfv == 0 && this.additionalProperties.Contains("Gfv"))
                int.TryParse(this.additionalProperties.GetValue("Gfv"), out this.gfv);
            docType = DocumentType.FssDocument;
        }

        /// <summary>
        /// For the XML serializer: all fields stay at their defaults until the serializer assigns
        /// them, including a null AdditionalProperties and a DocType that is not set to
        /// FssDocument.
        /// </summary>
        [Obsolete("serialization")]
        public FssDocument()
        {
        }

        /// <summary>
        /// These attributes carry no Order, so attributes do not pin the element sequence. Giving
        /// any one member an Order would require an Order on every serialized member.
        /// </summary>
        [XmlElement]
        public string FormName { get { return formName; } set { formName = value; } }

        [XmlElement]
        public string ShortFormName { get { return shortFormName; } set { shortFormName = value; } }

        [XmlElement]
        public int PeriodCode { get { return periodCode; } set { periodCode = value; } }

        [XmlElement]
        public DatePeriod ReportingPeriod { get { return reportingPeriod; } set { reportingPeriod = value; } }

        [XmlElement]
        public string PeriodDescription { get { return periodDescription; } set { periodDescription = value; } }

        [XmlElement]
        public string NumCorr { get { return numCorr; } set { numCorr = value; } }

        [XmlElement]
        public string Name { get { return name; } set { name = value; } }

        [XmlElement]
        public string Inn { get { return inn; } set { inn = value; } }

        [XmlElement]
        public string Kpp { get { return kpp; } set { kpp = value; } }

        [XmlElement]
        public string Ogrn { get { return ogrn; } set { ogrn = value; } }

        [XmlElement]
        public string RegNum { get { return regNum; } set { regNum = value; } }

        [XmlElement]
        public string DopNum { get { return dopNum; } set { dopNum = value; } }

        [XmlElement]
        public string KpsNum { get { return kpsNum; } set { kpsNum = value; } }

        [XmlElement]
        public string Upoln { get { return upoln; } set { upoln = value; } }

        [XmlElement]
        public string FileName { get { return fileName; } set { fileName = value; } }

        [XmlElement]
        public int Gfv { get { return gfv; } set { gfv = value; } }

        [XmlElement]
        public DocumentType DocType { get { return docType; } set { docType = value; } }

        [XmlArray]
        public List<PropEntry> AdditionalProperties { get { return additionalProperties; } set { additionalProperties = value; } }

        /// <summary>
        /// Compares AdditionalProperties as a set first, then each remaining property in turn, and
        /// returns false at the first difference; all 18 public properties take part.
        /// </summary>
        public bool Equals(FssDocument fssDocument)
        {
            if (fssDocument == null) return false;
            // No == operator is declared on this class, so this is a reference check that
            // short-cuts self-comparison.
            if (this == fssDocument) return true;
            if (!AdditionalProperties.SetEquals(fssDocument.AdditionalProperties)) return false;
            if (!Equals(FormName, fssDocument.FormName)) return false;
            if (!Equals(ShortFormName, fssDocument.ShortFormName)) return false;
            if (!Equals(PeriodCode, fssDocument.PeriodCode)) return false;
            if (!Equals(ReportingPeriod, fssDocument.ReportingPeriod)) return false;
            if (!Equals(PeriodDescription, fssDocument.PeriodDescription)) return false;
            if (!Equals(NumCorr, fssDocument.NumCorr)) return false;
            if (!Equals(Name, fssDocument.Name)) return false;
            if (!Equals(Inn, fssDocument.Inn)) return false;
            if (!Equals(Kpp, fssDocument.Kpp)) return false;
            if (!Equals(Ogrn, fssDocument.Ogrn)) return false;
            if (!Equals(RegNum, fssDocument.RegNum)) return false;
            if (!Equals(DopNum, fssDocument.DopNum)) return false;
            if (!Equals(KpsNum, fssDocument.KpsNum)) return false;
            if (!Equals(Upoln, fssDocument.Upoln)) return false;
            if (!Equals(FileName, fssDocument.FileName)) return false;
            if (!Equals(Gfv, fssDocument.Gfv)) return false;
            if (!Equals(DocType, fssDocument.DocType)) return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            // A null or non-FssDocument argument becomes null through as, and the typed Equals
            // returns false for it.
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as FssDocument);
        }

        public override int GetHashCode()
        {
            // The additional properties are hashed as an unordered set of distinct entries, so
            // equal documents holding different list instances get the same hash code.
            var hash = AdditionalProperties.GetSetHashCode();
            // Each field folds in as 29 * hash + fieldHash, with 0 for null strings and a null
            // ReportingPeriod: a running hash of 2 and a FormName hash of 5 give 63. Overflow
            // wraps in the default unchecked context.
            hash = 29 * hash + (FormName != null ? FormName.GetHashCode() : 0);
            hash = 29 * hash + (ShortFormName != null ? ShortFormName.GetHashCode() : 0);
            hash = 29 * hash + PeriodCode.GetHashCode();
            hash = 29 * hash + (ReportingPeriod != null ? ReportingPeriod.GetHashCode() : 0);
            hash = 29 * hash + (PeriodDescription != null ? PeriodDescription.GetHashCode() : 0);
            hash = 29 * hash + (NumCorr != null ? NumCorr.GetHashCode() : 0);
            hash = 29 * hash + (Name != null ? Name.GetHashCode() : 0);
            hash = 29 * hash + (Inn != null ? Inn.GetHashCode() : 0);
            hash = 29 * hash + (Kpp != null ? Kpp.GetHashCode() : 0);
            hash = 29 * hash + (Ogrn != null ? Ogrn.GetHashCode() : 0);
            hash = 29 * hash + (RegNum != null ? RegNum.GetHashCode() : 0);
            hash = 29 * hash + (DopNum != null ? DopNum.GetHashCode() : 0);
            hash = 29 * hash + (KpsNum != null ? KpsNum.GetHashCode() : 0);
            hash = 29 * hash + (Upoln != null ? Upoln.GetHashCode() : 0);
            hash = 29 * hash + (FileName != null ? FileName.GetHashCode() : 0);
            hash = 29 * hash + Gfv.GetHashCode();
            hash = 29 * hash + DocType.GetHashCode();
            return hash;
        }

        private static string NullIfEmptyString(string s)
        {
            // Null and "" both become null; any other string, including whitespace, is returned
            // unchanged.
            return string.IsNullOrEmpty(s) ? null : s;
        }

        private List<PropEntry> additionalProperties;
        private DocumentType docType;
        private string dopNum;
        private string fileName;
        private string formName;
        private int gfv;
        private string inn;
        private string kpp;
        private string kpsNum;
        private string name;
        private string numCorr;
        private string ogrn;
        private int periodCode;
        private string periodDescription;
        private string regNum;
        private DatePeriod reportingPeriod;
        private string shortFormName;
        private string upoln;
    }
}
