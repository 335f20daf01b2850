/*
 * Is the base for scalar functions that wrap a field reference in SQL text. It stores the function
 * name in lower case and leaves the text layout to subclasses.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public abstract class ScalarSqlFunction
    {
        protected ScalarSqlFunction([NotNull] string functionName)
        {
            if(functionName == null)
                throw new ArgumentNullException("functionName");
            // The name is lowered once, so text output and name-based equality in subclasses do
            // not depend on letter case.
            FunctionName = functionName.ToLower();
        }

        public string FunctionName { get; private set; }
        public abstract string ToSqlString(string innerContent);
    }
}
