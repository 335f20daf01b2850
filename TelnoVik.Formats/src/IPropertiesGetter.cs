using System.Collections.Generic;

namespace TelnoVik.Formats
{
    /// <summary>
    /// Временный, нужен для единообразия работы с документами в старых и новых
    /// форматах. Сейчас где-то нужно брать данные не из Полей, а из xml.
    /// Возможно после перехода на новые форматы и классификацию, это будет не нужно
    /// </summary>
    public interface IPropertiesGetter
    {
        string PrizVidDoc { get; }
        string SenderInn { get; }
        string SenderKpp { get; }
        TaxPayer TaxPayer { get; }
        DatePeriod ReportingPeriod { get; }
        string IfnsCode { get; }
        string MriCode { get; }
        string KodNo { get; }
        IEnumerable<PropEntry> AdditionalProperties { get; }
    }
}
