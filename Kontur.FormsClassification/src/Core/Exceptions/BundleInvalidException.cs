/*
 * Exception carrying the fixed message "Bundle is not valid." and taking no arguments.
 */
using System;

namespace Kontur.FormsClassification.Core.Exceptions
{
    public class BundleInvalidException : Exception
    {
        public BundleInvalidException() : base("Bundle is not valid.")
        {

        }
    }
}
