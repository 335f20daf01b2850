/*
 * Extends IDocument with sender INN and KPP, taxpayer, IfnsCode, MriCode, KodNo, InfType,
 * PrizVidDoc and reporting period data.
 */
namespace TelnoVik.Formats
{
    public interface IFnsDocument : IDocument
    {
        TaxPayer TaxPayer { get; }
        string SenderInn { get; }
        string SenderKpp { get; }
        string MriCode { get; }
        string IfnsCode { get; }
        string InfType { get; }
        string PrizVidDoc { get; }
        string KodNo { get; }
        DatePeriod ReportingPeriod { get; }
    }
}
