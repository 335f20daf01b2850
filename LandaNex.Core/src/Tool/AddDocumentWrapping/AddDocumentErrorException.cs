/*
 * Marks a document-adding failure as an error rather than a warning, carrying a user-facing
 * message and an optional comment that the base class exposes. The static factory covers an
 * attachment added without its report, with a fixed comment and a help link.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddDocumentErrorException : AddDocumentException
    {
        public AddDocumentErrorException(string message) : base(message)
        {
        }

        public AddDocumentErrorException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public AddDocumentErrorException(string message, string comment, Exception innerException) : base(message, comment, innerException)
        {
        }

        public static AddDocumentErrorException ReportNotFoundException()
        {
            // The inner exception is null because nothing was caught here, and HelpLink is set by
            // the object initializer after construction.
            return new AddDocumentErrorException("Нет отчета для этого приложения.",
                                                 "Добавьте это приложение вместе с отчетом.",
                                                 null)
                   {
                           HelpLink = HelpTopics.WWW_FnsReportAttachmentsErrors
                   };
        }
    }
}
