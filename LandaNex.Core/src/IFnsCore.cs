using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IFnsCore : IDCCore
    {
        /// <summary>
        /// Создать задание для синхронной проверки ДО.
        /// Если в переданном ДО уже есть протокол ФК, то может вернуть задание не удосужившись проверить CanCheck и forceUseSyncCheck.
        /// </summary>
        /// <param name="dc">ДО, проверку которой необходимо осуществить</param>
        /// <param name="forceUseSyncCheck">Принудительно ли выполнять проверку в синхронном режиме для ускорения загрузки отчетов ФНС при интеграции с БП</param>
        /// <returns>Задание для проверки ДО</returns>
        [Obsolete("Только для интеграторского интерфейса.")]
        Job CreateCheckJob(IFnsReportDC dc, bool forceUseSyncCheck);
        /// <summary>
        /// The userId may be omitted. If it is null, the DC is created without an explicit user.
        /// </summary>
        IFns534ReportDC CreateDC(FnsDCCreationParams fnsDCCreationParams, Guid? userId = null);
        /// <summary>
        /// Returns the DC through an out parameter, not as a return value, unlike CreateDC.
        /// </summary>
        void CreateDCFromFile(FnsDCCreationParams fnsDCCreationParams, out IFns534ReportDC dc);

        /// <summary>
        ///  Переназначить организацию отчету ФНС на основе данных заявителя отчета
        /// </summary>
        void ReassignDCOrganization(IFnsReportDC dc);
    }
}
