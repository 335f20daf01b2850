using System.Collections.Generic;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    /// <summary>
    /// Splits bunch files into groups and checks that groups do not mix kinds.
    /// </summary>
    public interface IPfrBunchGroupProcessor
    {
        /// <summary>
        /// Разделяет пачки на группы.
        /// </summary>
        /// <param name="files">Файлы пачек для распределения</param>
        /// <returns>Список групп населенный группами и их возможными проблемами</returns>
        List<IPfrBunchGroup> BuildGroups(IList<File> files);

        /// <summary>
        /// Проверяет, содержат ли ли группы пачки единичные отчёты и многопачечные.
        /// Если оба типа содержатся, то все группы помечаются как пачки, несущие проблемы.
        /// </summary>
        /// <param name="groups">Группы пачек для проверки</param>
        void ValidateGroups(IEnumerable<IPfrBunchGroup> groups);
    }
}
