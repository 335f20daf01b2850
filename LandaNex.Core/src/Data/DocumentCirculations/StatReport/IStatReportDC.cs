using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    /// <summary>
    /// Представляет собой сервисный объект проекта "Обращение", в котором хранится информация о загрузке,
    /// проверке и отправке в статотчетность пакета, а именно статус и имя файла пакета
    /// </summary>
    public interface IStatReportDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
    {
        /// <summary>
        /// Settable so the exchange can advance the status as replies arrive.
        /// </summary>
        StatReportDCStatus Status { get; set; }
        IProviderProtocol ProviderProtocol { get; }
        IStatReportDocument GetReport();

        /// <summary>Подтверждение получения отправленного отчета</summary>
        [NotNull]
        IList<IDeliveryNotificationDocument> FindDeliveryNotifications();

        /// <summary>
        /// Looks up the delivery notification for a parent document under the first protocol
        /// version.
        /// </summary>
        IDeliveryNotificationDocument FindProtocolV1DeliveryNotificationDocument(Guid parentDocumentId);
        /// <summary>
        /// Same lookup for the second protocol version.
        /// </summary>
        IDeliveryNotificationDocument FindProtocolV2DeliveryNotificationDocument(Guid parentDocumentId);
    }
}
