/*
 * Sets the not-in variant of InExpressionBase: values are matched with "not in". An empty list
 * turns into an always-true predicate instead of "not in ()".
 */
using System.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class NotInExpression : InExpressionBase
    {
        public NotInExpression(Field field, IList values)
            : base(field, values)
        {
        }

        #region Overrides

        protected override string Operator
        {
            get { return "not in"; }
        }

        protected override IExpression EmptyValuesExpression
        {
            // Nothing is excluded by an empty list, so every row matches.
            get { return TrivialExpression.True; }
        }

        #endregion
    }
}
