/*
 * Exception carrying an optional parsed document Type, which stays null when the parameterless
 * constructor is used.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class WrongTabForReportException : Exception
    {
        [CanBeNull]
        public Type ParsedDocumentType;

        public WrongTabForReportException()
        {
        }

        public WrongTabForReportException(Type parsedDocumentType)
        {
            ParsedDocumentType = parsedDocumentType;
        }
    }
}
