/*
 * Defines the application exception raised out of docflow receiving. It holds a user message, an
 * optional additional top message stored as an exception parameter, and technical text.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions
{
    public class DocflowSavingException : ApplicationException
    {
        public DocflowSavingException([CanBeNull] string message, [CanBeNull] Exception innerException = null) : base(message, innerException)
        {
        }

        public DocflowSavingException([CanBeNull] string message, [CanBeNull] string additionTopMessage, [CanBeNull] string technicalInformation, [CanBeNull] Exception innerException = null)
            : base(message, innerException)
        {
            // A null, empty or whitespace-only additional message is not stored at all, and the
            // two-argument constructor leaves TechnicalInformation null.
            if(!String.IsNullOrWhiteSpace(additionTopMessage))
                this.AddParam(AdditionExceptionParams.AdditionTopMessage, additionTopMessage);
            TechnicalInformation = technicalInformation;
        }

        public string TechnicalInformation { get; }
    }
}
