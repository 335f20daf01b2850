namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Сокращенная информация о пачке, которая может быть полезна в
    /// проведении настроек.
    /// </summary>
    public interface IPfrBunchTypeDescriptor
    {
        /// <summary>
        /// null если типа Pfr-пачки нет в енаме, либо информация об Pfr-пачке не полная.
        /// </summary>
        [CanBeNull]
        PfrBunchType PfrBunchType { get; }

        /// <summary>
        /// Тип формы: ОДВ, ИВСП, ЗАСВ(или коды типов для зарплаты: 1, 2, 3, ...)
        /// </summary>
        string FormType { get; }

        /// <summary>
        /// 1 - первичный отчет, 4 - корректирующий отчет, 8 - архив
        /// </summary>
        string CorrectionType { get; }

        /// <summary>
        /// Имя формы, enum внутри которой называется XX_OPERATION
        /// </summary>
        string FormName { get; }
    }
}
