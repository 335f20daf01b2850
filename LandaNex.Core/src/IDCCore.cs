using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Обрабатывает ДО
    /// </summary>
    [InstanceIsThreadSafe]
    public interface IDCCore
    {
        /// <summary>
        /// Проверяет возможность осуществить проверку ДО
        /// </summary>
        /// <param name="dc">ДО, проверку которого необходимо осуществить</param>
        /// <returns>true - если это возможно, false - иначе</returns>
        bool CanCheck(IDC dc);

        /// <summary>
        /// Создать задание для проверки ДО
        /// </summary>
        /// <param name="dc">ДО, проверку которой необходимо осуществить</param>
        /// <returns>Задание, которое надо поставить в очередь для выполнения или null, если проверку невозможно осуществить</returns>
        [CanBeNull]
        Job CreateCheckJob(IDC dc);

        /// <summary>
        /// Создать задание для проверки ДО.
        /// </summary>
        /// <param name="dcs">Документы, которые нужно проверить.</param>
        /// <returns>Задания, которые надо поставить в очередь для выполнения.</returns>
        [NotNull]
        IEnumerable<Job> CreateCheckJobs(IList<IDC> dcs);

        /// <summary>
        /// Проверяет возможность осуществить доставку ДО
        /// </summary>
        /// <param name="dc">ДО, доставку которого необходимо осуществить</param>
        /// <param name="ignoreCheckErrors">Игнорировать ошибки контроля? Игнорируются только первичные ошибки, для вторичных результат будет поставлен в очередь к успешной выгрузке первичного документа</param>
        /// <returns>true - если это возможно, false - иначе</returns>
        bool CanSend(IDC dc, bool ignoreCheckErrors = false);

        /// <summary>
        /// Создать задание для отправки ДО
        /// </summary>
        /// <param name="dc">ДО, отправку которой необходимо осуществить</param>
        /// <param name="ignoreCheckErrors">Игнорировать ошибки контроля? Игнорируются только первичные ошибки, для вторичных результат будет поставлен в очередь к успешной выгрузке первичного документа</param>
        /// <returns>Задание, которое надо поставить в очередь для выполнения или null, если доставку невозможно осуществить</returns>
        [CanBeNull]
        Job CreateSendJob(IDC dc, bool ignoreCheckErrors = false);

        /// <summary>
        /// Создать задание для отправки ДО
        /// </summary>
        /// <param name="dcs">Документы, отправку которых следует осуществить</param>
        /// <param name="ignoreCheckErrors">Игнорирует ошибки контроля? Игнорируются только первичные ошибки, для вторичных результат будет поставлен в очередь к успешной выгрузке первичного документа</param>
        /// <returns>Задания, которые надо поставить в очередь для выполнения</returns>
        [NotNull]
        Job[] CreateSendJobs(IList<IDC> dcs, bool ignoreCheckErrors = false);

        /// <summary>
        /// Создаёт задания для получения ПФ. 
        /// </summary>
        /// <param name="dc">Документ для которых нужно получить ПФ.</param>
        /// <returns>Задания, которые надо поставить в очередь для выполнения.</returns>
        [CanBeNull]
        IEnumerable<Job> CreateRequestPrintedFormJobs(IDC dc);

        /// <summary>
        /// Выполнить синхронный запрос эл.документов МО
        /// </summary>
        /// <param name="account">Параметры подключения к серверу контура</param>
        void RetrieveLog([NotNull] IAccount account, bool operationIsAutomatic);

        /// <summary>
        /// Запросить получение всех транзакций
        /// </summary>
        void RetrieveAllLog([NotNull] IAccount account);

        /// <summary>
        /// Выполнить синхронный запрос эл.документов МО
        /// </summary>
        /// <param name="accounts">Параметры подключения к серверам контура</param>
        void RetrieveLog([NotNull] ICollection<IAccount> accounts, bool operationIsAutomatic);

        /// <summary>
        /// Выполнить асинхронный запрос результатов проверки ДО для указанных настроек доступа к Контуру
        /// </summary>
        /// <param name="accounts">Параметры подключения к серверам контура</param>
        void RetrieveCheckResults([NotNull] ICollection<IAccount> accounts);

        /// <summary>
        /// Создать задание для получения результатов проверки ДО
        /// </summary>
        /// <param name="account">Параметры подключения к серверу контура</param>
        /// <returns>Задание, которое надо поставить в очередь для выполнения или null</returns>
        Job CreateRetrieveCheckResultsJob([NotNull] IAccount account);

        /// <summary>
        /// Функция запрос эл.документов МО
        /// </summary>
        /// <param name="accounts">Параметры подключения к серверам контура</param>
        /// <returns>Задания, которые надо поставить в очередь для выполнения</returns>
        ICollection<IJob> RequestLog([NotNull] IEnumerable<IAccount> accounts);

        /// <summary>
        /// Функция запрос эл.документов МО за определенный период
        /// </summary>
        /// <param name="accounts">Параметры подключения к серверам контура</param>
        /// <returns>Задания, которые надо поставить в очередь для выполнения</returns>
        ICollection<IJob> RequestLogForPeriod(
            [NotNull] IEnumerable<IAccount> accounts, DateTime from, DateTime to);

        /// <summary>
        /// Тип ДО, с которым работает ядро
        /// </summary>
        DCType DCType { get; }
    }
}
