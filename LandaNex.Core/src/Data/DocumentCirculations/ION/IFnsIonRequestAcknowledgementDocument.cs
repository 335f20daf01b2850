using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Квитанция о приеме запроса в обработку
    /// </summary>
    public interface IFnsIonRequestAcknowledgementDocument : IDocument
    {
        /// <summary>
        /// Moment at which the authority received the request.
        /// </summary>
        DateTime ReceiveDateTime { get; }
    }
}
