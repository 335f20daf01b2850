/*
 * Holds the shared logic of the in and not-in predicates on a field. The values are type-checked
 * at construction, and each value becomes its own parameter in "alias.field op (:p1, :p2)".
 * Subclasses supply the operator text and the trivial expression used when the list is empty.
 * Equality covers the field, the operator and the value sequence.
 */
using System;
using System.Collections;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal abstract class InExpressionBase : IExpressionWithField
    {
        /// <summary>
        /// values must not be null, because CheckValues iterates over it straight away.
        /// </summary>
        protected InExpressionBase(Field field, IList values)
        {
            CheckValues(field, values);
            this.field = field;
            this.values = values;
        }

        #region IExpression Members

        /// <summary>
        /// An empty list is never printed as "in ()". The subclass's trivial expression is used
        /// instead. Two values on field Id aliased a give "a.Id in (:p1, :p2)".
        /// </summary>
        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            if(values.Count == 0)
                return EmptyValuesExpression.ToSqlString(parametersCollection, typesCollection);
            string fieldString = typesCollection.GetTypeAlias(field.TableType) + "." + field.Name;
            var parameters = new string[values.Count];
            for(int i = 0; i < values.Count; i++)
                parameters[i] = ":" + parametersCollection.GetParameterAlias(values[i]);
            return fieldString + " " + Operator + " (" + string.Join(", ", parameters) + ")";
        }

        public bool ContainsField(Field field)
        {
            return this.field.Equals(field);
        }

        /// <summary>
        /// The operator is part of equality, so an in-test and a not-in-test on the same field and
        /// list never compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as InExpressionBase;
            return other != null &&
                   other.field.Equals(field) &&
                   other.Operator == Operator &&
                   EnumerableEqualityComparer.AreEqual(other.values.Cast<object>(), values.Cast<object>());
        }

        /// <summary>
        /// The values are folded in order with a multiplier of 31, so the same values in a
        /// different order usually give a different hash. The unchecked block lets the arithmetic
        /// wrap around on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = field.GetHashCode() ^ Operator.GetHashCode();
            if(values != null)
                foreach(var value in values)
                    hash = unchecked(hash * 31 + (value == null ? 0 : value.GetHashCode()));
            return hash;
        }

        #endregion

        protected abstract string Operator { get; }
        protected abstract IExpression EmptyValuesExpression { get; }

        /// <summary>
        /// Each element must have exactly field.FieldType as its runtime type. A null element would
        /// throw on GetType, so lists must not contain nulls.
        /// </summary>
        private static void CheckValues(Field field, IList values)
        {
            foreach(var value in values)
            {
                if(value.GetType() != field.FieldType)
                    throw new ArgumentException(
                        "Тип одного из элементов списка значений не совпадает с типом поля field.FieldType (" +
                        field.FieldType.FullName + ")", "value");
            }
        }

        private readonly Field field;
        private readonly IList values;
    }
}
