namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Picks the DC core by its DC type, or by the interface type of the core.
    /// </summary>
    public interface IDCCoreManager
    {
        /// <summary>
        ///     Возвращает ядро по типу ДО
        /// </summary>
        IDCCore GetCore(Data.DocumentCirculations.DCType dcType);

        /// <summary>
        ///     Возвращает ядро по типу
        /// </summary>
        /// <typeparam name="TCore">Тип ДО-ядра</typeparam>
        /// <returns>Ссылка на результат</returns>
        TCore GetCore<TCore>() where TCore : IDCCore;
    }
}
