/*
 * ArgumentException with a fixed message and the parameter's name, meant for blank string
 * arguments.
 */
namespace LandaNex.Common.Tools.Exceptions
{
    using System;

    public class ArgumentNullOrWhitespaceException : ArgumentException
    {
        public ArgumentNullOrWhitespaceException(string paramName) : base("Value can't be null, empty or whitespaces", paramName)
        {
        }
    }
}
