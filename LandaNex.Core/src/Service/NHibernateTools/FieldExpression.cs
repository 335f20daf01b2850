/*
 * Turns a single "field operator value" comparison into a parameterized predicate, with a scalar
 * function such as upper applied to the field if one is given. The value's runtime type is checked
 * against the field's declared type at construction. The value itself goes into the
 * ParametersCollection and never into the SQL text. The static ContainsFieldExpression searches a
 * tree of DbExpression and LogicOperation nodes for a comparison on a given field.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class FieldExpression : IExpressionWithField
    {
        public FieldExpression([NotNull] Field field, [NotNull] string value)
            : this(field, SqlOperator.Equal, value, null)
        {
        }

        public FieldExpression([NotNull] Field field, SqlOperator sqlOperator, [NotNull] object value)
            : this(field, sqlOperator, value, null)
        {
        }

        /// <summary>
        /// The type check needs an exact runtime type match. A boxed int against a field declared
        /// as long, or a subclass instance, throws ArgumentException.
        /// </summary>
        public FieldExpression([NotNull] Field field, SqlOperator sqlOperator, [NotNull] object value, [CanBeNull] 
        ScalarSqlFunction scalarSqlFunction)
        {
            if(field == null)
                throw new ArgumentNullException("field");
            if(value == null)
                throw new ArgumentNullException("value");
            if(value.GetType() != field.FieldType)
                throw new ArgumentException("Тип параметра value (" + value.GetType().FullName +
                                            ") не совпадает с типом поля field.FieldType (" + field.FieldType.FullName + ")", "value");
            this.scalarSqlFunction = scalarSqlFunction;
            this.field = field;
            this.sqlOperator = sqlOperator;
            this.value = value;
        }

        #region IExpression Members

        /// <summary>
        /// If the table alias is a and the parameter alias is p, a Like comparison on Name with
        /// UpperSqlFunction gives "upper(a.Name) like :p". Each call registers the value with the
        /// collection again.
        /// </summary>
        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            string parameter = parametersCollection.GetParameterAlias(value);
            var fieldString = typesCollection.GetTypeAlias(field.TableType) + "." + field.Name;
            string left = scalarSqlFunction == null ? fieldString : scalarSqlFunction.ToSqlString(fieldString);
            return left + " " + SqlOperatorHelper.ToString(sqlOperator) + " :" + parameter;
        }

        public bool ContainsField(Field field)
        {
            return this.field.Equals(field);
        }

        /// <summary>
        /// DbExpression is unwrapped only one level, and LogicOperation operands are searched
        /// recursively. Only FieldExpression nodes count as matches, so in-lists, null tests and
        /// having clauses on the same field return false here.
        /// </summary>
        public static bool ContainsFieldExpression(Field field, IExpression expression)
        {
            if(expression is DbExpression)
                expression = ((DbExpression)expression).InnerExpression;
            if(expression is FieldExpression)
                return ((FieldExpression)expression).field.Equals(field);
            if(expression is LogicOperation)
                foreach(var operand in ((LogicOperation)expression).Expressions)
                    if(ContainsFieldExpression(field, operand))
                        return true;
            return false;
        }

        #endregion

        /// <summary>
        /// The static Equals is used for the scalar function because it may be null. Two
        /// expressions without a function are equal when field, operator and value match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FieldExpression;
            return other != null && other.field.Equals(field) && other.sqlOperator == sqlOperator &&
                   other.value.Equals(value) &&
                   Equals(scalarSqlFunction, other.scalarSqlFunction);
        }

        /// <summary>
        /// The function hash is mixed in only when a function exists, which matches Equals treating
        /// two null functions as equal.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = field.GetHashCode() ^ sqlOperator.GetHashCode() ^ value.GetHashCode();
            if(scalarSqlFunction != null)
                hash ^= scalarSqlFunction.GetHashCode();
            return hash;
        }

        [CanBeNull]
        private readonly ScalarSqlFunction scalarSqlFunction;

        [NotNull]
        private readonly Field field;

        private readonly SqlOperator sqlOperator;

        [NotNull]
        private readonly object value;
    }
}
