/*
 * Mutable header fields shared by PFR documents. For ED PFR input,
 * EdPfrCommonDataReaderBase.ReadCommonData sets every field, with fixed values for the batch, unit
 * and document-count fields.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal class CommonData
    {
        public string FileName;
        public string FormName;
        public string PFRRegistrationNumber;
        public string EmployerName;
        public int BatchNumber;
        public int UnitBatchNumber;
        public int UnitNumber;
        public int QuantityOfDocuments;
        public string Inn;
        public string Kpp;
        public int CalculatingPeriod;
        public ReportingPeriod ReportingPeriod;
        public PFRDocument.AbbreviatedValue CorrectionType;
        public PFRDocument.AbbreviatedValue FormType;
        public PfrFormat Format;
    }
}
