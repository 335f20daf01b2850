/*
 * Holds the description of a statistics report and gives it value equality. The main constructor
 * cleans its input: empty strings become null, an empty short name falls back to the form name,
 * and the property list is copied. A zero version is also taken from the Gfv property when
 * present. Equals compares the property lists as sets and then each remaining field, and
 * GetHashCode covers the same fields except the list. Public setters exist for XML serialization
 * and bypass all of this cleaning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Kontur.FormsClassification;

namespace TelnoVik.Formats.Stat
{
    [Serializable]
    public class StatDocument : IEquatable<StatDocument>, IDocument
    {
        private List<PropEntry> additionalProperties;

        /// <summary>
        /// Для сериализации
        /// </summary>
        [Obsolete("serialization")]
        public StatDocument()
        {
        }

        /// <summary>
        /// PeriodCodeString, the period, the enum and the two ints keep their values as given.
        /// Every other string goes through NullIfEmptyString, ShortFormName as described on its own
        /// line.
        /// </summary>
        public StatDocument(string formName, string shortFormName, int periodCode, string periodCodeString,
                            DatePeriod reportingPeriod, string periodDescription,
                            string okpo, string okud, string idf, string idp, StatDocumentType reportType,
                            string fileName, IEnumerable<PropEntry> additionalProperties, int gfv)
        {
            FormName = NullIfEmptyString(formName);
            // Example: shortFormName empty and formName F1 gives F1, and when both are empty the
            // result is null. A non-empty short name is kept as is.
            ShortFormName = string.IsNullOrEmpty(shortFormName) ? NullIfEmptyString(formName) : shortFormName;
            PeriodCode = periodCode;
            PeriodCodeString = periodCodeString;
            ReportingPeriod = reportingPeriod;
            PeriodDescription = NullIfEmptyString(periodDescription);
            Okpo = NullIfEmptyString(okpo);
            Okud = NullIfEmptyString(okud);
            Idf = NullIfEmptyString(idf);
            Idp = NullIfEmptyString(idp);
            ReportType = reportType;
            FileName = NullIfEmptyString(fileName);
            // A null sequence becomes an empty list, so AdditionalProperties is never null after
            // this constructor. The copy also keeps the caller's collection separate from this
            // object.
            this.additionalProperties = new List<PropEntry>(additionalProperties ?? new PropEntry[0]);
            Gfv = gfv;
            // A version of 0 is treated as absent and replaced from the Gfv entry. Example: entry
            // 5 gives Gfv 5, while entry abc fails TryParse, which leaves 0, so Gfv stays 0.
            if (Gfv == 0 && AdditionalProperties.Contains("Gfv"))
            {
                var gfvValue = AdditionalProperties.GetValue("Gfv");
                int parsedGfvValue;
                int.TryParse(gfvValue, out parsedGfvValue);
                Gfv = parsedGfvValue;
            }
            // DocType is always StatDocument when this constructor finishes, though its public
            // setter can change it later.
            DocType = DocumentType.StatDocument;
        }

        // для сериализации
        [XmlElement]
        public string FormName { get; set; }

        [XmlElement]
        public string ShortFormName { get; set; }

        [XmlElement]
        public int PeriodCode { get; set; }

        public string PeriodCodeString { get; set; }

        [XmlElement]
        public DatePeriod ReportingPeriod { get; set; }

        [XmlElement]
        public string PeriodDescription { get; set; }

        [XmlElement]
        public string Okpo { get; set; }

        [XmlElement]
        public string Okud { get; set; }

        [XmlElement]
        public string Idf { get; set; }

        [XmlElement]
        public string Idp { get; set; }

        [XmlElement]
        public StatDocumentType ReportType { get; set; }

        [XmlElement]
        public string FileName { get; set; }

        [XmlElement]
        public int Gfv { get; set; }

        [XmlElement]
        public DocumentType DocType { get; set; }

        [XmlArray]
        public List<PropEntry> AdditionalProperties { get { return additionalProperties; } set { additionalProperties = value; } }

        /// <summary>
        /// Returns false for null and true for the same instance. Otherwise the property lists are
        /// checked first, then the scalar fields one by one with static Equals. That way null
        /// strings compare equal to each other and ints are compared by value.
        /// </summary>
        public bool Equals(StatDocument statDocument)
        {
            if (statDocument == null)
                return false;
            if (ReferenceEquals(this, statDocument))
                return true;
            // Procces as atts with the same additional properties
            if (!AdditionalProperties.SetEquals(statDocument.AdditionalProperties))
                return false;
            if (!Equals(FormName, statDocument.FormName))
                return false;
            if (!Equals(ShortFormName, statDocument.ShortFormName))
                return false;
            if (!Equals(PeriodCode, statDocument.PeriodCode))
                return false;
            if (!Equals(PeriodCodeString, statDocument.PeriodCodeString))
                return false;
            if (!Equals(ReportingPeriod, statDocument.ReportingPeriod))
                return false;
            if (!Equals(PeriodDescription, statDocument.PeriodDescription))
                return false;
            if (!Equals(Okpo, statDocument.Okpo))
                return false;
            if (!Equals(Okud, statDocument.Okud))
                return false;
            if (!Equals(Idf, statDocument.Idf))
                return false;
            if (!Equals(Idp, statDocument.Idp))
                return false;
            if (!Equals(ReportType, statDocument.ReportType))
                return false;
            if (!Equals(FileName, statDocument.FileName))
                return false;
            if (!Equals(Gfv, statDocument.Gfv))
                return false;
            if (!Equals(DocType, statDocument.DocType))
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            // obj as StatDocument turns null or any other type into null, which the typed Equals
            // answers with false.
            return Equals(obj as StatDocument);
        }

        public override int GetHashCode()
        {
            // AdditionalProperties are compared as a set in Equals and are left out of the hash.
            var result = 0;
            // Each step multiplies the running value by 29 and adds the next field's hash,
            // counting a null field as 0, in the same field order as Equals.
            result = 29 * result + (FormName != null ? FormName.GetHashCode() : 0);
            result = 29 * result + (ShortFormName != null ? ShortFormName.GetHashCode() : 0);
            result = 29 * result + PeriodCode.GetHashCode();
            result = 29 * result + (PeriodCodeString != null ? PeriodCodeString.GetHashCode() : 0);
            result = 29 * result + (ReportingPeriod != null ? ReportingPeriod.GetHashCode() : 0);
            result = 29 * result + (PeriodDescription != null ? PeriodDescription.GetHashCode() : 0);
            result = 29 * result + (Okpo != null ? Okpo.GetHashCode() : 0);
            result = 29 * result + (Okud != null ? Okud.GetHashCode() : 0);
            result = 29 * result + (Idf != null ? Idf.GetHashCode() : 0);
            result = 29 * result + (Idp != null ? Idp.GetHashCode() : 0);
            result = 29 * result + ReportType.GetHashCode();
            result = 29 * result + (FileName != null ? FileName.GetHashCode() : 0);
            result = 29 * result + Gfv.GetHashCode();
            result = 29 * result + DocType.GetHashCode();
            return result;
        }

        /// <summary>
        /// Turns an empty string into null and passes any other string through; whitespace is not
        /// trimmed.
        /// </summary>
        private static string NullIfEmptyString(string s)
        {
            return string.IsNullOrEmpty(s) ? null : s;
        }
    }
}
