
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    /// <summary>
    /// Выражение в блоке WHERE
    /// </summary>
    internal interface IExpression
    {
        /// <summary>
        /// Сгенерировать SQL-список параметров, вернуть список
        /// </summary>
        string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection);
    }

    /// <summary>
    /// Выражение в блоке WHERE, которое может сравнивать два поля
    /// </summary>
    internal interface IExpressionWithField : IExpression
    {
        /// <summary>
        /// Проверить равенство поля полю в блоке WHERE
        /// </summary>
        /// <param name="field">Поле для проверки</param>
        bool ContainsField(Field field);
    }

    /// <summary>
    /// Выражение для алиаса в блоке SELECT
    /// </summary>
    internal interface IAlias
    {
        /// <summary>
        /// Builds the SELECT alias text, registering types in the shared collection.
        /// </summary>
        string GetAlias(TypesCollection typesCollection);
    }

    /// <summary>
    /// Присоединяемая таблица
    /// </summary>
    internal interface IJoinedTable
    {
        /// <summary>
        /// Both methods return the main clause with this join's text appended; they don't change it
        /// in place.
        /// </summary>
        string AppendFrom(string mainFrom, TypesCollection typesCollection);
        string AppendWhere(string mainWhere, TypesCollection typesCollection);
    }
}
