using System;
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices
{
    /// <summary>
    /// Интерфейс сервиса работы с письмами (ДК24)
    /// </summary>
    [ComVisible(true)]
    [Guid("81113610-E6FE-4bb3-8679-4165EA8A61AA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterDCService
    {
        /// <summary>
        /// Метод возвращает IJobDescriptor, с которым можно выполнить задачу по отправке
        /// ДК с id = ...
        /// </summary>
        [NotNull]
        IJobDescriptor CreateSendJob([NotNull] string id);

        /// <summary>
        /// Tells whether the DC with the given id can be sent.
        /// </summary>
        Boolean CanSend([NotNull] string id);

        /// <summary>
        /// Метод возвращает IJobDescriptor, с которым можно выполнить задачу по получению писем.
        /// </summary>
        [NotNull]
        ICollectionWrapper CreateRequestNewsJobs();

        /// <summary>
        /// Метод возвращает IJobDescriptor, с которым можно выполнить задачу по получению писем.
        /// </summary>
        /// <param name="from">Дата начала периода, записей за который необходимо загрузить</param>
        /// <param name="to">Дата окончания периода, записей за который необходимо загрузить</param>
        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriod([NotNull] string from, [NotNull] string to);

        /// <summary>
        /// Метод возвращает IJobDescriptor, с которым можно выполнить задачу по получению писем.
        /// </summary>
        /// <param name="accountIDs">Акаунты, для которых необходимо запросить новости</param>
        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForAccounts(
            [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable accountIDs);

        /// <summary>
        /// Метод возвращает IJobDescriptor, с которым можно выполнить задачу по получению писем.
        /// </summary>
        /// <param name="from">Дата начала периода, записей за который необходимо загрузить</param>
        /// <param name="to">Дата окончания периода, записей за который необходимо загрузить</param>
        /// <param name="accountIDs">Акаунты, для которых необходимо запросить новости</param>
        [NotNull]
        ICollectionWrapper CreateRequestNewsJobsForPeriodForAccounts(
            [NotNull] string from, [NotNull] string to, [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable accountIDs);

        /// <summary>
        /// Создает письмо в локальной базе 
        /// </summary>
        /// <param name="orgId">Ид организации</param>
        /// <param name="receiverId">Ид организации получателя</param>
        /// <param name="parentId">Ид письма-родителя</param>
        /// <param name="topic">Тема письма</param>
        /// <param name="body">Текст письма</param>
        /// <param name="attachmentsFilenames">Список путей к документам вложений</param>
        [NotNull]
        ILetterDCDescriptor CreateDC([NotNull] string orgId,
                                     [NotNull] string receiverId,
                                     [CanBeNull] string parentId,
                                     [NotNull] string topic,
                                     [NotNull] string body,
                                     [MarshalAs(UnmanagedType.AsAny), NotNull] IEnumerable attachmentsFilenames);

        /// <summary>
        /// Метод возвращает флаг: возможно ли создавать письмо с заданными ID организаций
        /// </summary>
        bool CanCreate([NotNull] string orgId, [NotNull] string receiverId);

        /// <summary>
        /// Идентификатор (имя) сервиса. (Уникально для каждого области применения сервиса)
        /// </summary>
        [NotNull]
        string ServiceName { get; }
    }
}
