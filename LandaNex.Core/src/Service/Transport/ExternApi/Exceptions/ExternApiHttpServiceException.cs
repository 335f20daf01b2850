/*
 * Wraps a failed web call to the external API as an HttpServiceException with a readable message.
 * The message comes from the server's structured error when one was parsed, and from the
 * WebException otherwise. It is stored, attached as the top-message parameter, and put in front of
 * the ToString output. The server's own error text is kept separately in ServerMessage.
 */
using System;
using System.Net;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternApiHttpServiceException : HttpServiceException
    {
        public ExternApiHttpServiceException(IExternError error, WebException innerException)
            : base(innerException, error != null, false)
        {
            // The message is built before ServerMessage is set. ServerMessage stays null when no
            // structured error was parsed.
            errorMessage = GetErrorMessage(error, innerException);
            if (error != null)
                ServerMessage = error.Message;
            this.AddParam(AdditionExceptionParams.AdditionTopMessage, errorMessage);
        }

        public override string ToString()
        {
            // When both inputs were null the message is empty, and only the base text is returned.
            if (!string.IsNullOrEmpty(errorMessage))
                return string.Format("{0}{1}{0}{2}", Environment.NewLine, errorMessage, base.ToString());
            return base.ToString();
        }

        public string ServerMessage { get; private set; }

        /// <summary>
        /// The structured error wins: the WebException message is used only when externError is
        /// null. If both are null the result is the empty string.
        /// </summary>
        private static string GetErrorMessage(IExternError externError, Exception exception)
        {
            var result = string.Empty;
            if (externError != null)
                result = result.AppendLine(new ExternErrorMessageFactory().GetMessage(externError));
            else if (exception != null)
                result = result.AppendLine(exception.Message.AddFinalDot());
            return result;
        }

        private readonly string errorMessage;
    }
}
