using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Протокол проверки от ПФР, также описывает извещение об отказе ("Неутвержденный протокол")
    /// </summary>
    public interface IPFRReportProtocolDocument : IDocument
    {
        /// <summary>
        /// Moment at which the pension fund sent the protocol.
        /// </summary>
        DateTime SendDateTime { get; }

        /// <summary>
        /// False for a rejection notice, true for an approved protocol.
        /// </summary>
        bool IsAffirmative { get; }
    }
}
