/*
 * Captures a document's form, reporting period, sender and taxpayer attributes as an
 * XML-serializable object with value equality. The Form-based constructor reads these values from
 * a classification form and a properties getter and forwards them to the main constructor. The
 * main constructor normalizes empty strings, copies the additional properties and resolves Gfv.
 * The parameterless constructor lets the XML serializer fill the properties afterwards. Equals and
 * GetHashCode cover the same subset of fields, so an instance used as a dictionary key must not be
 * mutated meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Trash;

namespace TelnoVik.Formats.Fns
{
    [Serializable]
    public class FnsDocument : IEquatable<FnsDocument>, IFnsDocument, IDocument
    {
        /// <summary>
        /// Passes form.Id as the explicit gfv, so the main constructor parses Gfv from the
        /// properties only when form.Id is 0. MriCodeProvidedByForm becomes true only when the
        /// classification reports the form's content type as Parametrised.
        /// </summary>
        public FnsDocument(IClassificationTrash classificationTrash, Form form, IPropertiesGetter getter)
            : this(classificationTrash, form.Name, form.ShortName,
                form.FormatProperties["КНД"], getter.PrizVidDoc, getter.ReportingPeriod, getter.SenderInn, getter.SenderKpp,
                getter.TaxPayer, getter.IfnsCode, classificationTrash.GetContentType(form.Id) == ContentType.Parametrised,
                getter.MriCode, classificationTrash.GetTypeInf(form.Id), getter.KodNo, getter.AdditionalProperties,
                form.Id)
        {
            // The main constructor has already copied the getter's properties into a new list, so
            // appending here changes only this document. When no "Gfv" key exists, one holding
            // form.Id is added: Id 5012 adds ("Gfv", "5012"). An existing "Gfv" entry is kept even
            // if it differs from form.Id.
            var properties = getter.AdditionalProperties;
            if (properties.All(x => x.Key != "Gfv"))
                AdditionalProperties.Add(new PropEntry("Gfv", form.Id.ToString()));
        }

        /// <summary>
        /// FormName, Knd, PrizVidDoc and MriCode turn "" into null, while the sender, taxpayer,
        /// IfnsCode, InfType and KodNo values are stored unchanged. Setters skip this
        /// normalization, so a property later set to "" compares unequal to one built from "".
        /// </summary>
        public FnsDocument(IClassificationTrash classificationTrash, string formName, string shortFormName,
            string knd, string prizVidDoc, DatePeriod reportingPeriod, string senderInn, string senderKpp,
            TaxPayer taxPayer, string ifnsCode, bool mriCodeProvidedByForm, string mriCode, string infType, string kodNo,
            IEnumerable<PropEntry> additionalProperties, int gfv = 0)
        {
            FormName = NullIfEmptyString(formName);
            // An empty short name falls back to the normalized form name: ("Report", "") gives
            // "Report" for both, and ("", "") gives null for both.
            ShortFormName = string.IsNullOrEmpty(shortFormName) ? NullIfEmptyString(formName) : shortFormName;
            Knd = NullIfEmptyString(knd);
            PrizVidDoc = NullIfEmptyString(prizVidDoc);
            ReportingPeriod = reportingPeriod;
            SenderInn = senderInn;
            SenderKpp = senderKpp;
            TaxPayer = taxPayer;
            IfnsCode = ifnsCode;
            MriCodeProvidedByForm = mriCodeProvidedByForm;
            MriCode = NullIfEmptyString(mriCode);
            InfType = infType;
            KodNo = kodNo;
            // A null sequence yields an empty list, so AdditionalProperties is not null after this
            // constructor.
            AdditionalProperties = new List<PropEntry>(additionalProperties ?? new PropEntry[0]);
            Gfv = gfv;
            // A non-zero gfv wins, and only 0 falls back to the "Gfv" property. int.TryParse
            // writes 0 on failure, so "12x" leaves Gfv at 0, while "5012" sets it to 5012.
            if (Gfv == 0 && AdditionalProperties.Contains("Gfv"))
            {
                int tempValue;
                int.TryParse(AdditionalProperties.GetValue("Gfv"), out tempValue);
                Gfv = tempValue;
            }
            docType = DocumentType.FnsDocument;
        }

        /// <summary>
        /// For the XML serializer: every field stays at its default until the serializer assigns
        /// the properties, including a null AdditionalProperties and a DocType that is not set to
        /// FnsDocument.
        /// </summary>
        [Obsolete("serialization")]
        public FnsDocument()
        {
        }

        /// <summary>
        /// The Order values, not declaration order, fix the XML element sequence (FormName 1,
        /// ShortFormName 2, ReportingPeriod 3, Knd 4, up to KodNo 16). XmlSerializer rejects mixing
        /// members with and without Order, so a new serialized property needs its own Order.
        /// </summary>
        [Usage("dc, display")]
        [XmlElement(Order = 1)]
        public string FormName { get { return formName; } set { formName = value; } }

        [Usage("dc, display")]
        [XmlElement(Order = 2)]
        public string ShortFormName { get { return shortFormName; } set { shortFormName = value; } }

        [Usage("dc, display")]
        [XmlElement(Order = 4)]
        public string Knd { get { return knd; } set { knd = value; } }

        [Usage("logic")]
        [XmlElement(Order = 15)]
        public bool MriCodeProvidedByForm { get { return mriCodeProvidedByForm; } set { mriCodeProvidedByForm = value; } }

        /// <summary>
        /// SenderInn, SenderKpp, MriCode, MriCodeProvidedByForm and KodNo are not compared, so
        /// documents that differ only in these are equal.
        /// </summary>
        public bool Equals(FnsDocument fnsDocument)
        {
            if (fnsDocument == null) return false;
            if (this == fnsDocument) return true;
            if (!AdditionalProperties.SetEquals(fnsDocument.AdditionalProperties)) return false;
            if (!Equals(FormName, fnsDocument.FormName)) return false;
            if (!Equals(ShortFormName, fnsDocument.ShortFormName)) return false;
            if (!Equals(Knd, fnsDocument.Knd)) return false;
            if (!Equals(PrizVidDoc, fnsDocument.PrizVidDoc)) return false;
            if (!Equals(ReportingPeriod, fnsDocument.ReportingPeriod)) return false;
            if (!Equals(TaxPayer, fnsDocument.TaxPayer)) return false;
            if (!Equals(IfnsCode, fnsDocument.IfnsCode)) return false;
            if (!Equals(InfType, fnsDocument.InfType)) return false;
            if (!Equals(Gfv, fnsDocument.Gfv)) return false;
            if (!Equals(DocType, fnsDocument.DocType)) return false;
            return true;
        }

        [Usage("dc, display")]
        [XmlElement(Order = 3)]
        public DatePeriod ReportingPeriod { get { return reportingPeriod; } set { reportingPeriod = value; } }

        [Usage("dc, display")]
        [XmlElement(Order = 5)]
        public string PrizVidDoc { get { return prizVidDoc; } set { prizVidDoc = value; } }

        [Usage("logic (выбор ИФНС), display")]
        [XmlElement(Order = 6)]
        public string IfnsCode { get { return ifnsCode; } set { ifnsCode = value; } }

        [Usage("dc")]
        [XmlElement(Order = 7)]
        public string SenderInn { get { return senderInn; } set { senderInn = value; } }

        [Usage("dc")]
        [XmlElement(Order = 8)]
        public string SenderKpp { get { return senderKpp; } set { senderKpp = value; } }

        [Usage("dc, display, logic (выбор УЗ, фильтр организаций)")]
        [XmlElement(Order = 9)]
        public TaxPayer TaxPayer { get { return taxPayer; } set { taxPayer = value; } }

        [Usage("dc, server")]
        [XmlElement(Order = 10)]
        public string InfType { get { return infType; } set { infType = value; } }

        [XmlElement(Order = 11)]
        public int Gfv { get { return gfv; } set { gfv = value; } }

        [XmlElement(Order = 12)]
        public DocumentType DocType { get { return docType; } set { docType = value; } }

        [Usage("dc")]
        [XmlArray(Order = 13)]
        public List<PropEntry> AdditionalProperties { get { return additionalProperties; } set { additionalProperties = value; } }

        [Usage("dc, display, logic, server")]
        [XmlElement(Order = 14)]
        public string MriCode { get { return mriCode; } set { mriCode = value; } }

        [Usage("forms.api")]
        [XmlElement(Order = 16)]
        public string KodNo { get { return kodNo; } set { kodNo = value; } }

        /// <summary>
        /// A null or non-FnsDocument argument becomes null through as, which the typed Equals
        /// answers with false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as FnsDocument);
        }

        public override int GetHashCode()
        {
            // This hashes the distinct property entries independent of order, matching SetEquals.
            var hash = AdditionalProperties.GetSetHashCode();
            // Each step computes 29 * hash + fieldHash, with 0 for null, so field order matters: a
            // running hash of 1 and a FormName hash of 7 give 36. Overflow wraps in the default
            // unchecked context.
            hash = 29 * hash + (FormName != null ? FormName.GetHashCode() : 0);
            hash = 29 * hash + (ShortFormName != null ? ShortFormName.GetHashCode() : 0);
            hash = 29 * hash + (Knd != null ? Knd.GetHashCode() : 0);
            hash = 29 * hash + (PrizVidDoc != null ? PrizVidDoc.GetHashCode() : 0);
            hash = 29 * hash + (ReportingPeriod != null ? ReportingPeriod.GetHashCode() : 0);
            hash = 29 * hash + (TaxPayer != null ? TaxPayer.GetHashCode() : 0);
            hash = 29 * hash + (IfnsCode != null ? IfnsCode.GetHashCode() : 0);
            hash = 29 * hash + (InfType != null ? InfType.GetHashCode() : 0);
            hash = 29 * hash + Gfv.GetHashCode();
            hash = 29 * hash + DocType.GetHashCode();
            // KodNo is not compared in Equals, so it is not hashed either.
            return hash;
        }

        private static string NullIfEmptyString(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }

        private List<PropEntry> additionalProperties;
        private string formName;
        private string shortFormName;
        private string knd;
        private string prizVidDoc;
        private DatePeriod reportingPeriod;
        private string senderInn;
        private string senderKpp;
        private TaxPayer taxPayer;
        private string ifnsCode;
        private string mriCode;
        private string infType;
        private bool mriCodeProvidedByForm;
        private string kodNo;
        private int gfv;
        private DocumentType docType;
    }
}
