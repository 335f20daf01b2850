/*
 * Turns a server error transaction into a message. The message holds the server's error
 * description and, on a new line, the document circulation id, and AddFinalDot is applied to each
 * part.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
    public class TransactionErrorException : Exception
    {
        internal TransactionErrorException(ErrorTransactionInfo errorTransactionInfo) : base(CreateMessage(errorTransactionInfo))
        {
        }

        private static string CreateMessage(ErrorTransactionInfo info)
        {
            string result = ("Сервер сообщает об ошибке: " + info.ErrorDescription).AddFinalDot();
            // The leading "\n" puts the circulation id on its own line after the error sentence.
            string message2 = string.Format("\nДокументооборот: {0}", info.DocumentCirculationId).AddFinalDot();
            return result + message2;
        }
    }
}
