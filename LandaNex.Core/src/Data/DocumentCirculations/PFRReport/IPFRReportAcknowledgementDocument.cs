using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Подтверждение о получении от ПФР раздела 11
    /// </summary>
    public interface IPFRReportAcknowledgementDocument : IDocument
    {
        /// <summary>
        /// Moment at which the pension fund confirmed receipt.
        /// </summary>
        DateTime ReceiveDateTime { get; }
    }
}
