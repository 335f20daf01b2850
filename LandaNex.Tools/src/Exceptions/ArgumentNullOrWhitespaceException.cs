/*
 * ArgumentException carrying a fixed message for a null, empty or whitespace parameter; it is
 * marked obsolete in favour of another library's type.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Exceptions
{
    [Obsolete("Use ArgumentNullOrWhitespaceException from LandaNex.Common.Tools")]
    public class ArgumentNullOrWhitespaceException : ArgumentException
    {
        public ArgumentNullOrWhitespaceException(string paramName) : base("Value can't be null, empty or whitespaces", paramName)
        {
        }
    }
}
