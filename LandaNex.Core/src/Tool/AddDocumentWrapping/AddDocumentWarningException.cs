/*
 * Distinguishes a recoverable document-adding problem from an error by recording the kind of
 * warning and the document circulation type that raised it, both set once in the constructor and
 * read through properties.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddDocumentWarningException : AddDocumentException
    {
        public AddDocumentWarningException(string message, string comment, Exception innerException, AddDocumentWarningType warningType, Data.DocumentCirculations.DCType dcType) : base(message, comment, innerException)
        {
            WarningType = warningType;
            DCType = dcType;
        }

        public AddDocumentWarningType WarningType { get; }
        public Data.DocumentCirculations.DCType DCType { get; }
    }
}
