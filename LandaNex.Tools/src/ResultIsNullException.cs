/*
 * Exception whose Russian message says the named method returned null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class ResultIsNullException : ApplicationException
    {
        public ResultIsNullException(string methodName) : base(string.Format("Метод \"{0}\" вернул null.", methodName))
        {
        }
    }
}
