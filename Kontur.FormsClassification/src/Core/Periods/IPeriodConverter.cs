using System.Collections.Generic;

namespace Kontur.FormsClassification.Core.Periods
{
    /// <summary>
    /// Converts between year plus period code and plain periods, by the instruction number of a gfv
    /// variant.
    /// </summary>
    public interface IPeriodConverter
    {
        /// <summary>
        /// Получить простой период из года и периодкода, конвертация по номеру инструкции для gfv варианта
        /// </summary>
        /// <returns>поддерживаются все периоды ГЖ</returns>
        SimplePeriod TryConvertToSimplePeriod(int gfv, int year, string periodCode);

        /// <summary>
        /// Получить список кодов для попадающих в SimplePeriod. Например "квартал 2020" 2020 -> ["03","21","34"] 
        /// </summary>
        /// <returns>поддерживаются все периоды ГЖ</returns>
        IEnumerable<CodeWithDescriptor> GetCodesWithDescriptor(int gfv, SimplePeriod simplePeriod);

        /// <summary>
        /// Получение полного периода, срока используется в логике формат.без контуров
        /// </summary>
        DatePeriod GetDatePeriod(int gfv, SimplePeriod simplePeriod);

        /// <summary>
        /// Keyed by gf, so codes from every variant of the format are returned, each tagged with
        /// its gfv.
        /// </summary>
        IEnumerable<ClassificationGfvYearCode> GetCodes(int gf, SimplePeriod simplePeriod);
        /// <summary>
        /// Interdoc counterpart of GetCodes.
        /// </summary>
        IEnumerable<ClassificationGfvYearCode> GetCodesForInterdoc(int gf, SimplePeriod simplePeriod);
        /// <summary>
        /// Codes of the period before the given one, each tagged with its gfv and year.
        /// </summary>
        IEnumerable<ClassificationGfvYearCode> GetPreviousCodes(int gfv, SimplePeriod simplePeriod);
        IEnumerable<ClassificationGfvYearCode> GetPreviousCodes(int gfv, int year, string periodCode);
        /// <summary>
        /// Interdoc counterpart of GetPreviousCodes.
        /// </summary>
        IEnumerable<ClassificationGfvYearCode> GetPreviousCodesForInterdoc(int gfv, int year, string periodCode);
        IEnumerable<ClassificationGfvYearCode> GetPreviousCodesForInterdoc(int gfv, SimplePeriod simplePeriod);
    }
}
