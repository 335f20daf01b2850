/*
 * Produces a having clause for an aggregate over one field. The aggregate result is tested against
 * an optional list of allowed values and an optional list of excluded values. It may also be
 * allowed to be null, and an extra expression can be joined with and. Every list value is
 * registered as its own parameter, and the clause starts with "having", ready to append after the
 * rest of the query.
 */
using System.Collections;
using System.Linq;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class HavingExpression : IExpressionWithField
    {
        public HavingExpression(Field field, AggregateFunction aggregateFunction, [CanBeNull] IList values, bool canbeNull, [CanBeNull] IExpression additionalExpression)
            : this(field, aggregateFunction, values, null, canbeNull, additionalExpression)
        {
        }

        public HavingExpression(
            Field field,
            AggregateFunction aggregateFunction,
            [CanBeNull] IList values,
            [CanBeNull] IList notValues,
            bool canbeNull,
            [CanBeNull] IExpression additionalExpression)
        {
            this.field = field;
            this.aggregateFunction = aggregateFunction;
            this.values = values;
            this.notValues = notValues;
            this.canbeNull = canbeNull;
            this.additionalExpression = additionalExpression;
        }

        #region IExpression Members

        /// <summary>
        /// With values [1, 2], no not-values, canbeNull set and F as the text of aggregateFunction,
        /// the result is "having (F(a.f) in (:p1, :p2) or F(a.f) is null)". The p names stand for
        /// the aliases the collection returns. When both lists are null or empty, the predicate
        /// becomes "F(a.f) is null", and canbeNull is ignored.
        /// </summary>
        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            string tableName = typesCollection.GetTypeAlias(field.TableType);
            var aggregateField = string.Format("{0}({1}.{2})", aggregateFunction, tableName, field.Name);

            var inExpression = GetInExpression(values, parametersCollection, aggregateField, false);
            var notInExpression = GetInExpression(notValues, parametersCollection, aggregateField, true);

            string sqlPredicate = string.Empty;
            if(string.IsNullOrEmpty(inExpression) && string.IsNullOrEmpty(notInExpression))
            {
                sqlPredicate = aggregateField + " is null";
            }
            else
            {
                if(!string.IsNullOrEmpty(inExpression))
                    sqlPredicate += inExpression;
                if(!string.IsNullOrEmpty(notInExpression))
                    sqlPredicate += string.IsNullOrEmpty(inExpression)
                                        ? notInExpression
                                        : " and " + notInExpression;
                // The null alternative is placed inside the parentheses, so it widens only the
                // list tests and not the additional expression that is joined with and after them.
                if(canbeNull)
                    sqlPredicate = sqlPredicate + " or " + aggregateField + " is null";
            }

            if(additionalExpression == null)
                return "having (" + sqlPredicate + ")";
            // The additional expression is appended without extra parentheses. An or-expression
            // passed here binds according to the database's precedence rules.
            return "having (" + sqlPredicate + ") and " + additionalExpression.ToSqlString(parametersCollection, typesCollection);
        }

        public bool ContainsField(Field field)
        {
            return this.field.Equals(field);
        }

        #endregion

        /// <summary>
        /// Returns null for a null or empty list, so the caller can tell "no constraint" apart from
        /// a real in-test. Unlike InExpressionBase, the value types are not checked against the
        /// field.
        /// </summary>
        private string GetInExpression([CanBeNull] IList inValues, ParametersCollection parametersCollection, string aggregateField, bool notExpression)
        {
            if(inValues == null || inValues.Count == 0)
                return null;
            var parameters = new string[inValues.Count];
            for(int i = 0; i < inValues.Count; i++)
                parameters[i] = ":" + parametersCollection.GetParameterAlias(inValues[i]);
            var inExpression = aggregateField + " in (" + string.Join(", ", parameters) + ")";
            if(notExpression)
                inExpression = "not " + inExpression;
            return inExpression;
        }

        private readonly Field field;
        private readonly AggregateFunction aggregateFunction;

        [CanBeNull]
        private readonly IList values;

        [CanBeNull]
        private readonly IList notValues;

        [CanBeNull]
        private readonly IExpression additionalExpression;

        private readonly bool canbeNull;
    }
}
