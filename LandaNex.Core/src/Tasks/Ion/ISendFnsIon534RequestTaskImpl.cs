using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    /// <summary>
    /// Sends an FNS ION 534 request.
    /// </summary>
    public interface ISendFnsIon534RequestTaskImpl
    {
        /// <summary>
        ///     Осуществляет отправку запроса по указанной ДО
        /// </summary>
        IFnsIonDC Execute(IAccount account, IFnsIonDC dc);
    }
}
