/*
 * Read-only header fields of a PFR document. The EDPFR variant adds a Guid identifier and a
 * nullable date-time.
 */
using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public interface IEDPFRDocument : IPFRDocument
    {
        Guid DocumentId { get; }
        /// <summary>
        /// May be absent, like the nullable date that EdPfrFilenameGenerator accepts.
        /// </summary>
        DateTime? DocumentDateTime { get; }
    }

    public interface IPFRDocument
    {
        string CorrectionType { get; }
        string FormName { get; }
        string FileName { get; }
        string FormType { get; }
        string PFRRegistrationNumber { get; }
        string EmployerName { get; }
        int UnitBatchNumber { get; }
        int UnitNumber { get; }
        int BatchNumber { get; }
        int CalculatingPeriod { get; }
        int QuantityOfDocuments { get; }
        ReportingPeriod ReportingPeriod { get; }
        string Inn { get; }
        string Kpp { get; }
        /// <summary>
        /// Tells which PfrFormat layout the document uses.
        /// </summary>
        PfrFormat Format { get; }
    }
}
