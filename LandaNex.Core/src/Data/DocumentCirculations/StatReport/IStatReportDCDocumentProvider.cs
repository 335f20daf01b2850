using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    /// <summary>
    /// Finds documents of a stat exchange by type and by delivery notification.
    /// </summary>
    public interface IStatReportDCDocumentProvider
    {
        /// <summary>Получить документ ближайший по типу к переданному</summary>
        /// <remarks>Используется для нескольких типов документов для одной инспекции: База ДЛ/База ЮЛ</remarks>
        [CanBeNull]
        IDocument FindDocumentWithNoDeliveryNotification([NotNull] IStatReportDC statReportDc, [NotNull] Type documentType);

        /// <summary> Ищет извещение о получении отчета </summary>
        [CanBeNull]
        IDocument FindDeliveryNotificationDocument([NotNull] IStatReportDC statReportDc, [NotNull] IDocument parentDocument);
    }
}
