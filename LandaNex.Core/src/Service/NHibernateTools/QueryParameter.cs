/*
 * Groups a parameter's name, value and NHibernate type into one tuple, and exposes Item1, Item2
 * and Item3 under descriptive names.
 */
using NHibernate.Type;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public class QueryParameter : LandaNexTuple<string, object, IType>
    {
        public QueryParameter(string parameterName, object parameterValue, IType parameterType)
            : base(parameterName, parameterValue, parameterType)
        {
        }

        public string ParameterName { get { return Item1; } }
        public object ParameterValue { get { return Item2; } }
        public IType ParameterType{ get { return Item3; } }
    }
}
