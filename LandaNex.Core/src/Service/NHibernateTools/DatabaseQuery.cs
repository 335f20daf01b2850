/*
 * Forms the base for queries built with DbExpression filters. Each instance owns one
 * ParametersCollection and one TypesCollection, so values and type aliases gathered while the
 * query text is built can be bound later. The filter starts as an always-true expression. A
 * subclass builds an IQuery from a session in GetQuery, and SetParameters then copies every
 * collected value into that query by alias.
 */
using NHibernate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public abstract class DatabaseQuery
    {
        public DbExpression WhereExpression
        {
            get { return whereExpression; }
            set { whereExpression = value; }
        }

        internal abstract IQuery GetQuery(ISession session);

        /// <summary>
        /// Run this only after the query text has been generated, because the aliases are
        /// registered while the text is built. The method returns the same query so that calls can
        /// be chained.
        /// </summary>
        internal IQuery SetParameters(IQuery query)
        {
            foreach (string parameterName in parametersCollection.GetParameterAliases())
            {
                var parameterValue = parametersCollection.GetParameterValue(parameterName);
                // Strings, ints, DateTimes and bools each go to the typed NHibernate setter. Any
                // other value falls through to SetParameter, which leaves the type choice to
                // NHibernate.
                if (parameterValue is string)
                {
                    query.SetString(parameterName, (string)parameterValue);
                }
                else if (parameterValue is int)
                {
                    query.SetInt32(parameterName, (int)parameterValue);
                }
                else if (parameterValue is System.DateTime)
                {
                    query.SetDateTime(parameterName, (System.DateTime)parameterValue);
                }
                else if (parameterValue is bool)
                {
                    query.SetBoolean(parameterName, (bool)parameterValue);
                }
                else
                {
                    query.SetParameter(parameterName, parameterValue);
                }
            }
            return query;

        }

        internal ParametersCollection ParametersCollection
        {
            get { return parametersCollection; }
        }

        internal TypesCollection TypesCollection
        {
            get { return typesCollection; }
        }

        /// <summary>
        /// Defaults to True, so a query with no filter set still gets a valid where predicate.
        /// </summary>
        private DbExpression whereExpression = DbExpression.True;
        private readonly ParametersCollection parametersCollection = new ParametersCollection();
        private readonly TypesCollection typesCollection = new TypesCollection();
    }
}
