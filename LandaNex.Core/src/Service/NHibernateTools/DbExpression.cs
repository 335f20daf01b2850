/*
 * Wraps the internal expression kinds behind one public sealed type and offers factory members
 * that build them: field comparisons, in/not in lists, null tests, having clauses, class
 * restrictions and logical combinations. The wrapper hands SQL generation on to the inner
 * expression, and equality and hashing come from the inner expression too, so two wrappers that
 * are built the same way compare equal.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    /// <summary>
    /// Callers outside the assembly can only get instances from the static factories, because the
    /// constructor is internal.
    /// </summary>
    public sealed class DbExpression : IExpression
    {
        internal DbExpression(IExpression innerExpression)
        {
            this.innerExpression = innerExpression;
        }

        #region IExpression Members
        
        /// <summary>
        /// The SQL method is implemented explicitly, so it can only be called through IExpression
        /// and is not part of the public surface.
        /// </summary>
        string IExpression.ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            return innerExpression.ToSqlString(parametersCollection, typesCollection);
        }
        
        #endregion

        #region Expressions's factory methods

        /// <summary>
        /// When exactly one expression is passed, it is returned unchanged and no LogicOperation
        /// wrapper is made. Any other count, zero included, is wrapped in a LogicOperation.
        /// </summary>
        public static DbExpression LogicExpression(LogicOperator logicOperator, params DbExpression[] expressions)
        {
            if(expressions.Length == 1)
                return expressions[0];
            return new DbExpression(new LogicOperation(logicOperator, expressions));
        }

        public static DbExpression FieldExpression(Field field, SqlOperator sqlOperator, object value)
        {
            return new DbExpression(new FieldExpression(field, sqlOperator, value));
        }

        public static DbExpression FieldExpression(Field field, SqlOperator sqlOperator, object value, ScalarSqlFunction scalarSqlFunction)
        {
            return new DbExpression(new FieldExpression(field, sqlOperator, value, scalarSqlFunction));
        }

        public static DbExpression InExpression(Field field, System.Collections.IList values)
        {
            return new DbExpression(new InExpression(field, values));
        }

        public static DbExpression NotInExpression(Field field, System.Collections.IList values)
        {
            return new DbExpression(new NotInExpression(field, values));
        }

        public static DbExpression IsNullExpression(Field field)
        {
            return new DbExpression(new IsNullExpression(field));
        }

        /// <summary>
        /// Each read returns a new wrapper around the shared TrivialExpression instance.
        /// </summary>
        public static DbExpression True
        {
            get { return new DbExpression(TrivialExpression.True); }
        }

        public static DbExpression False
        {
            get { return new DbExpression(TrivialExpression.False); }
        }

        public static DbExpression HavingExpression(Field field, AggregateFunction aggregateFunction, [CanBeNull] System.Collections.IList values, bool canBeNull, DbExpression additionalExpression)
        {
            return new DbExpression(new HavingExpression(field, aggregateFunction, values, canBeNull, additionalExpression));
        }

        /// <summary>
        /// The values are passed as the not-in list and the in list stays null. The resulting
        /// having clause therefore reads "not F(field) in (...)".
        /// </summary>
        public static DbExpression NotHavingExpression(Field field, AggregateFunction aggregateFunction, [CanBeNull] System.Collections.IList values, bool canBeNull, DbExpression additionalExpression)
        {
            return new DbExpression(new HavingExpression(field, aggregateFunction, null, values, canBeNull, additionalExpression));
        }

        public static DbExpression ClassRestrictionExpression(System.Type tableType, System.Type classType)
        {
            return new DbExpression(new ClassRestrictionExpression(tableType, classType));
        }

        /// <summary>
        /// Maps an operator to the result it would give against a wildcard "any value". Equality,
        /// like and the inclusive comparisons become True, their negations become False, and strict
        /// comparisons cannot be resolved, so they throw.
        /// </summary>
        public static DbExpression AnyExpression(SqlOperator sqlOperator)
        {
            switch(sqlOperator)
            {
            case SqlOperator.Equal:
            case SqlOperator.GreaterOrEqual:
            case SqlOperator.LessOrEqual:
            case SqlOperator.Like:
                return True;
            case SqlOperator.NotEqual:
            case SqlOperator.NotLike:
                return False;
            case SqlOperator.Greater:
            case SqlOperator.Less:
                throw new System.ArgumentException("Недопустимый sql-оператор для any-выражения.");
            default:
                throw new System.ArgumentException("Неизвестный sql-оператор.");
            }
        }

        /// <summary>
        /// Matches rows where the field equals emptyValue or is null. For example, passing "" for a
        /// string field gives (field = :p OR field is null), with the exact text depending on
        /// LogicOperation. emptyValue must have exactly the field's type, or FieldExpression
        /// throws.
        /// </summary>
        public static DbExpression IsEmptyExpression(Field field, object emptyValue)
        {
            return LogicExpression(LogicOperator.Or,
                                   FieldExpression(field, SqlOperator.Equal, emptyValue),
                                   IsNullExpression(field));
        }
        
        #endregion

        /// <summary>
        /// Equality is delegated fully to the wrapped expression, so it is only as precise as that
        /// expression's own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DbExpression;
            return other != null && other.innerExpression.Equals(innerExpression);
        }

        public override int GetHashCode()
        {
            return innerExpression.GetHashCode();
        }
        
        internal IExpression InnerExpression
        {
            get { return innerExpression; }
        }

        private readonly IExpression innerExpression;
    }
}
