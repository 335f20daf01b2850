/*
 * Exception type with the standard constructors, including the protected one that rebuilds it from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer
{
    [Serializable]
    public class SubtypeNotFoundException : Exception
    {
        public SubtypeNotFoundException()
        {
        }

        public SubtypeNotFoundException(string message) : base(message)
        {
        }

        public SubtypeNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Pairs with [Serializable] so the exception survives crossing a serialization boundary.
        /// </summary>
        protected SubtypeNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
