using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Описание документооборота создается специально для Диадока и необходимо для автоматической настройки маршрутизации
    /// </summary>
    public interface IDocflowDescriptionFactory<TDescription, TDC>
        where TDescription : class
        where TDC : IDC
    {
        /// <summary>
        /// Builds the docflow description used for automatic routing setup.
        /// </summary>
        TDescription CreateDescription(TDC dc);
    }
}
