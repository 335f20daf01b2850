/*
 * Sets the in-list variant of InExpressionBase: values are matched with "in". An empty list turns
 * into an always-false predicate instead of "in ()".
 */
using System.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class InExpression : InExpressionBase
    {
        public InExpression(Field field, IList values)
            : base(field, values)
        {
        }

        #region Overrides

        protected override string Operator
        {
            get { return "in"; }
        }

        protected override IExpression EmptyValuesExpression
        {
            // No value can be in an empty set, so nothing matches.
            get { return TrivialExpression.False; }
        }
       
        #endregion
    }
}
