/*
 * Exception raised when a console program reports failure, carrying the program's error output and
 * an error code. Constructors that omit these values leave ErrorOutput empty and ErrorCode at 0
 * through the field initializers.
 */
using System;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Core
{
    [Serializable]
    public class ConsoleApplicationErrorsException : Exception
    {
        public ConsoleApplicationErrorsException()
            : base(defaultMessage)
        {
        }

        public ConsoleApplicationErrorsException(string message)
            : base(message)
        {
        }

        public ConsoleApplicationErrorsException(string message, string errorOutput)
            : base(message)
        {
            this.errorOutput = errorOutput;
        }

        public ConsoleApplicationErrorsException(string message, string errorOutput, int errorCode, Exception innerException)
            : base(message, innerException)
        {
            this.errorOutput = errorOutput;
            this.errorCode = errorCode;
        }

        /// <summary>
        /// CommandShell uses this overload for both kinds of failure: non-empty error output and a
        /// non-zero exit code.
        /// </summary>
        public ConsoleApplicationErrorsException(string message, string errorOutput, int errorCode)
            : this(message, errorOutput, errorCode, null)
        {
        }

        public ConsoleApplicationErrorsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Reads errorOutput under the same key that GetObjectData writes, so the two names must
        /// stay in step.
        /// </summary>
        public ConsoleApplicationErrorsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            errorOutput = info.GetString("errorOutput");
        }

        /// <summary>
        /// Adds errorOutput to the base exception's data so that it survives serialization.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("errorOutput", errorOutput);
        }

        public string ErrorOutput
        {
            get { return errorOutput; }
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }

        public const string defaultMessage = "Консольное приложение было завершено с ошибками";

        private readonly int errorCode = 0;
        private readonly string errorOutput = string.Empty;
    }
}
