
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    /// <summary>
    /// Агрегатная функция
    /// </summary>
    public enum AggregateFunction
    {
        /// <summary>
        /// Максимум
        /// </summary>
        Max,
        /// <summary>
        /// Минимум
        /// </summary>
        Min,
    }

    /// <summary>
    /// Логический оператор для соединения нескольких комбинированных элементов WHERE
    /// </summary>
    public enum LogicOperator
    {
        /// <summary>
        /// И
        /// </summary>
        And,
        /// <summary>
        /// ИЛИ
        /// </summary>
        Or,
    }

    /// <summary>
    /// Направление сортировки результата запроса
    /// </summary>
    public enum OrderByCourse
    {
        /// <summary>
        /// По возрастанию
        /// </summary>
        Asc,
        /// <summary>
        /// По убыванию
        /// </summary>
        Desc,
    }

    /// <summary>
    /// Оператор сравнения для проверки равенства двух выражение в WHERE
    /// </summary>
    public enum SqlOperator
    {
        /// <summary>
        /// Равно
        /// </summary>
        Equal,
        /// <summary>
        /// Не равно
        /// </summary>
        NotEqual,
        /// <summary>
        /// Больше
        /// </summary>
        Greater,
        /// <summary>
        /// Больше, либо равно
        /// </summary>
        GreaterOrEqual,
        /// <summary>
        /// Меньше
        /// </summary>
        Less,
        /// <summary>
        /// Меньше, либо равно
        /// </summary>
        LessOrEqual,
        /// <summary>
        /// Соответствует
        /// </summary>
        Like,
        /// <summary>
        /// Не соответствует
        /// </summary>
        NotLike,
    }

    /// <summary>
    /// Тип присоединяемой таблицы
    /// </summary>
    public enum TableJoinMethod
    {
        /// <summary>
        /// INNER JOIN
        /// </summary>
        InnerJoin,
        /// <summary>
        /// INNER JOIN FETCH
        /// </summary>
        InnerJoinFetch,
        /// <summary>
        /// LEFT JOIN
        /// </summary>
        LeftJoin,
        /// <summary>
        /// LEFT JOIN FETCH
        /// </summary>
        LeftJoinFetch,
    }
}
