using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.ReportSenderServices
{
    /// <summary>
    /// COM contract of the letter sender. The order of its members defines the vtable layout for
    /// early-bound clients.
    /// </summary>
    [ComVisible(true)]
    [Guid("41C7607C-FFD2-4ab1-A5C6-E367CEF029B1")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterReportSenderService
    {
        /// <summary>
        /// Возвращает true, если требуется настройка
        /// </summary>
        Boolean NeedConfiguration();

        /// <summary>
        /// Запуск настройки
        /// </summary>
        void RunConfigurator();

        /// <summary>
        /// Запуск создания и/или отправки отчета
        /// </summary>
        void Run();

        /// <summary>
        /// Сформировать и отправить письмо в ПФР со всеми вложениями
        /// </summary>
        /// <param name="senderRegNumber">Регистрационный номер отправителя</param>
        /// <param name="letterTopic">Тема письма</param>
        /// <param name="letterBody">Текст письма</param>
        /// <param name="attachmentsFilenames">Прилагаемые файлы</param>
        void RunAndCreatePfrLetter([NotNull] string senderRegNumber,
                                   [NotNull] string letterTopic,
                                   [NotNull] string letterBody,
                                   [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable attachmentsFilenames);

        /// <summary>
        /// Сформировать и сразу же отправить письмо со всеми вложениями.
        /// </summary>
        /// <param name="orgId">Организация, от имени которой надо отправить ДЦ</param>
        /// <param name="receiverId">Организация-получатель</param>
        /// <param name="letterTopic">Тема письма. </param>
        /// <param name="letterBody">Текст письма.</param>
        /// <param name="attachmentsFilenames">Список документов-вложений.</param>
        void RunAndCreateLetter([NotNull] string orgId,
                                [NotNull] string receiverId,
                                [NotNull] string letterTopic,
                                [NotNull] string letterBody,
                                [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable attachmentsFilenames);

        /// <summary>
        /// Идентификатор (имя) сервиса. (Уникально для каждого области применения сервиса)
        /// </summary>
        [NotNull]
        string ServiceName { get; }
    }
}
