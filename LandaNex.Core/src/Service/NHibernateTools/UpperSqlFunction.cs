/*
 * Wraps a field reference as upper(...) so comparisons can ignore case. It compares equal to any
 * other UpperSqlFunction, which keeps FieldExpression equality stable.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class UpperSqlFunction : ScalarSqlFunction
    {
        public UpperSqlFunction()
            : base("upper")
        {
        }

        #region Overrides

        public override string ToSqlString(string innerContent)
        {
            // Given "a.Name", returns "upper(a.Name)".
            return FunctionName + "(" + innerContent + ")";
        }

        #endregion

        /// <summary>
        /// Equality rests on the function name alone, and every UpperSqlFunction has the same name.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as UpperSqlFunction;
            return other != null && other.FunctionName == FunctionName;
        }

        public override int GetHashCode()
        {
            return FunctionName.GetHashCode();
        }
    }
}
