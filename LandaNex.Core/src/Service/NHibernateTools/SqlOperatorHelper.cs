/*
 * Converts a SqlOperator to its SQL text. Any value without a case, such as an out-of-range cast,
 * gives "=" instead of throwing.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class SqlOperatorHelper
    {
        public static string ToString(SqlOperator sqlOperator)
        {
            switch(sqlOperator)
            {
            case SqlOperator.Equal:
                return "=";
            case SqlOperator.Greater:
                return ">";
            case SqlOperator.GreaterOrEqual:
                return ">=";
            case SqlOperator.Less:
                return "<";
            case SqlOperator.LessOrEqual:
                return "<=";
            case SqlOperator.NotEqual:
                return "<>";
            // The like forms are returned as plain keywords. Wildcards must already be present in
            // the parameter value.
            case SqlOperator.Like:
                return "like";
            case SqlOperator.NotLike:
                return "not like";
            default:
                return "=";
            }
        }
    }
}
