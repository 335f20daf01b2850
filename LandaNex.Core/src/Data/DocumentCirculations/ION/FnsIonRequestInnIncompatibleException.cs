/*
 * Signals that a request's taxpayer INN differs from its sender's INN, placing both numbers into a
 * fixed message.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public class FnsIonRequestInnIncompatibleException : Exception
    {
        private const string incorrectContentMessage =
            @"Вы пытаетесь добавить запрос, в котором ИНН ""{0}"", за который запрашивается информация, не совпадает с ИНН ""{1}"" " +
            @"отправителя. Это невозможно.";

        /// <summary>
        /// The payer INN fills the first placeholder and the sender INN the second.
        /// </summary>
        public FnsIonRequestInnIncompatibleException(string payerInn, string senderInn) : base(string.Format(incorrectContentMessage, payerInn, senderInn))
        {
        }
    }
}
