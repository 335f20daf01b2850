/*
 * Defines the DocflowSavingException subtype that the converter returns when the server answers
 * 404 for a docflow; it adds no state and forwards both constructors to the base class.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions
{
    public class DocflowNotFoundException : DocflowSavingException
    {
        public DocflowNotFoundException([CanBeNull] string message, [CanBeNull] Exception innerException = null) : base(message, innerException)
        {
        }

        public DocflowNotFoundException([CanBeNull] string message, [CanBeNull] string additionTopMessage, [CanBeNull] string technicalInformation, [CanBeNull] Exception innerException = null)
            : base(message, additionTopMessage, technicalInformation, innerException)
        {
        }
    }
}
