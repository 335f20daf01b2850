/*
 * Base for document-adding failures that pair the exception message with a second, explanatory
 * comment for the user. Every constructor funnels into the three-argument one, which alone stores
 * that comment.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping
{
    public class AddDocumentException : Exception, IExceptionWithComment
    {
        /// <summary>
        /// Reuses the inner exception's message as its own, so a null innerException throws
        /// NullReferenceException before any base constructor runs.
        /// </summary>
        protected AddDocumentException(Exception innerException) :
                this(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// The constructors without a comment store an empty string, so Comment is not null on
        /// these paths.
        /// </summary>
        protected AddDocumentException(string message) :
                this(message, string.Empty, null)
        {
        }

        protected AddDocumentException(string message, Exception innerException) :
                this(message, string.Empty, innerException)
        {
        }

        protected AddDocumentException(string message, string comment, Exception innerException)
                : base(message, innerException)
        {
            this.comment = comment;
        }

        public string Comment
        {
            get { return comment; }
        }

        private readonly string comment;
    }
}
