namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Adds zero-balance knowledge to a bunch descriptor.
    /// </summary>
    public interface IPfrBunchDescriptorWithBalance : IPfrBunchDescriptor
    {
        /// <summary>
        /// Является ли пакет нулевой сдачей.
        /// null тогда, когда информация является неизвестной.
        /// Например, в старых версиях отчета РСВ-1 поля-признака ABSENCE_RECORDS нет.
        /// Для ADV-6 не определен (null).
        /// </summary>
        bool? IsZeroBalance { get; }
    }
}
