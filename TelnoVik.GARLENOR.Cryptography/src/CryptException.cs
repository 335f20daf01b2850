/*
 * Defines the exception raised for cryptographic failures. Its message absorbs the text of a
 * wrapped Win32 or nested crypt exception, so the whole chain of causes reads as one string.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TelnoVik.GARLENOR.Cryptography
{
    [Serializable]
    public class CryptException : Exception
    {
        protected CryptException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public CryptException()
        {
        }

        public CryptException(string message)
            : base(message)
        {
        }

        public CryptException(string message, Exception innerException)
            : base(CreateMessage(message, innerException), innerException)
        {
        }

        /// <summary>
        /// Appends the inner error to the message. A Win32Exception adds its text and native code,
        /// e.g. "Open failed. Access is denied (код ошибки 5)". A nested CryptException adds its
        /// already combined text. Any other inner exception leaves the message unchanged.
        /// </summary>
        private static string CreateMessage(string message, Exception innerException)
        {
            var win32InnerException = innerException as Win32Exception;
            if (win32InnerException != null)
                return string.Format("{0}. {1} (код ошибки {2})", message, win32InnerException.Message, win32InnerException.NativeErrorCode);
            var cryptInnerException = innerException as CryptException;
            if (cryptInnerException != null)
                return string.Format("{0}. {1}", message, cryptInnerException.Message);
            return message;
        }
    }
}
