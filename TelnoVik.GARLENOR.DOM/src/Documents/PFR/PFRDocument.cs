using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Common header data of a pension fund document, read by a format-specific reader into
    /// CommonData.
    /// </summary>
    [Serializable]
    public abstract class PFRDocument : IPFRDocument
    {
        private readonly CommonData commonData;

        internal PFRDocument(CommonData commonData)
        {
            this.commonData = commonData;
        }

        /// <summary>
        /// Description of the correction number, e.g. "0" or "Не указан".
        /// </summary>
        public string CorrectionType { get { return commonData.CorrectionType == null ? null : commonData.CorrectionType.Description; } }
        public string FormName { get { return commonData.FormName; } }
        public string FileName { get { return commonData.FileName; } }
        /// <summary>
        /// Description of the form type, e.g. "Исходная".
        /// </summary>
        public string FormType { get { return commonData.FormType == null ? null : commonData.FormType.Description; } }
        public string PFRRegistrationNumber { get { return commonData.PFRRegistrationNumber; } }
        public string EmployerName { get { return commonData.EmployerName; } }
        public int UnitBatchNumber { get { return commonData.UnitBatchNumber; } }
        public int UnitNumber { get { return commonData.UnitNumber; } }
        public int BatchNumber { get { return commonData.BatchNumber; } }
        public int CalculatingPeriod { get { return commonData.CalculatingPeriod; } }
        public int QuantityOfDocuments { get { return commonData.QuantityOfDocuments; } }
        public ReportingPeriod ReportingPeriod { get { return commonData.ReportingPeriod; } }
        public string Inn { get { return commonData.Inn; } }
        public string Kpp { get { return commonData.Kpp; } }
        public PfrFormat Format { get { return commonData.Format; } }

        /// <summary>
        /// A value with its short code, e.g. "ИСХД" for "Исходная".
        /// </summary>
        [Serializable]
        public class AbbreviatedValue
        {
            public AbbreviatedValue(string abbreviation, string description)
            {
                Abbreviation = abbreviation;
                Description = description;
            }

            public string Abbreviation { get; private set; }
            public string Description { get; private set; }

            public override string ToString()
            {
                return Description;
            }
        }
    }
}
