using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Runs counting and selecting queries over persistent objects.
    /// </summary>
    public interface IQueryManager
    {
        /// <summary>
        /// distinct counts distinct rows of the selected fields.
        /// </summary>
        long SelectCount([NotNull] SelectQueryBase query, [NotNull] DbExpression whereExpression, bool distinct);
        long SelectCount([NotNull] Field[] selectFields, [NotNull] Type persistentObjectType, [NotNull] DbExpression whereExpression, bool distinct);

        List<T> Select<T>(Field[] selectFields, Type persistentObjectType, DbExpression whereExpression, bool distinct);

        IList<T> ExecuteQuery<T>(DatabaseQuery query);

        /// <summary>
        /// Если результат запроса больше одной записи, кинется исключение
        /// </summary>
        [CanBeNull]
        T SingleOrDefault<T>(DatabaseQuery query, string duplicateMessage);

        /// <summary>
        /// Если результат запроса больше одной записи, возьмется первая в списке
        /// </summary>
        [CanBeNull]
        T FirstOrDefault<T>(DatabaseQuery query);
    }
}
