/*
 * Exception whose message names the DC and the document id, with the id formatted by
 * ToNumericString.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DocumentAlreadyExistException : Exception
    {
        public DocumentAlreadyExistException(DC dc, Guid documentId)
            : base($"В документообороте \"{dc}\" уже есть документ \"{documentId.ToNumericString()}\"")
        {
        }
    }
}
