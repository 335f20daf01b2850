/*
 * Provides two constant conditions, always true and always false, as fixed SQL text with no
 * parameters or aliases. The constructor is private, so these two instances are the only ones, and
 * equality compares their text.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class TrivialExpression : IExpression
    {
        private TrivialExpression(string value)
        {
            this.value = value;
        }

        public static readonly IExpression True = new TrivialExpression("1 = 1");

        public static readonly IExpression False = new TrivialExpression("1 = 0");

        public override bool Equals(object obj)
        {
            return obj is TrivialExpression && ((TrivialExpression)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            return value;
        }

        private string value;
    }
}
