using System;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Запрос на получения выписки из ЕГРЮЛ
    /// </summary>
    public interface IFnsIonRequestDocument : IInnKppProvider, IHasGfvDocument
    {
        /// <summary>
        /// Identifier of the request file.
        /// </summary>
        string FileId { get; }
        DateTime BeginPeriod { get; }
        DateTime EndPeriod { get; }

        /// <summary> Свойство не используется </summary>
        [UsedImplicitly]
        string OrganizationTitle { get; }

        string ResponseFormat { get; }

        /// <summary>
        /// Numeric code of the requested service; ServiceDescription is its readable text.
        /// </summary>
        int ServiceId { get; }

        string ServiceDescription { get; }

        /// <summary>
        /// INN and KPP of the sender, which may differ from the payer returned by IInnKppProvider.
        /// </summary>
        InnKpp SenderInnKpp { get; }

        /// <summary> Возвращает код номера инспекции</summary>
        string IfnsCode { get; }

        /// <summary>
        /// Date the request was made, separate from the period it asks about.
        /// </summary>
        DateTime RequestDate { get; }
    }
}
