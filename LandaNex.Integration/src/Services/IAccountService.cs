using System.Collections.Generic;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Сервис для управления аккаунтами.
    /// </summary>
    [ComVisible(false)]
    public interface IAccountService : IService
    {
        /// <summary>
        /// Создать аккаунт и добавить для него сертификат.
        /// </summary>
        /// <param name="serverName">Сервер</param>
        /// <param name="login">Логин</param>
        /// <param name="password">Пароль</param>
        /// <param name="certificateThumbprint">Отпечаток сертификата</param>
        /// <returns>Дескриптор аккаунта</returns>
        [NotNull]
        IAccountDescriptor CreateAccount(
            [NotNull] string serverName,
            [NotNull] string login,
            [NotNull] string password,
            [NotNull] string certificateThumbprint);

        /// <summary>
        /// Создать аккаунты для каждой организации и добавить аккаунты и сертификат.
        /// </summary>
        /// <param name="serverName">Сервер</param>
        /// <param name="certificateThumbprint">Отпечаток сертификата</param>
        /// <returns>Дескрипторы аккаунтов</returns>
        [NotNull]
        ICollection<IAccountDescriptor> CreateAccounts(
            [NotNull] string serverName,
            [NotNull] string certificateThumbprint);

        /// <summary>
        /// Получить все действующие аккаунты.
        /// </summary>
        [NotNull]
        ICollection<IAccountDescriptor> GetActiveAccounts();
        
        /// <summary>
        /// Получить все аккаунты.
        /// </summary>
        [NotNull]
        ICollection<IAccountDescriptor> GetAllAccounts();

        /// <summary>
        /// Получить аккаунт по идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        [CanBeNull]
        IAccountDescriptor FindAccountById([NotNull] string id);

        /// <summary>
        /// Разрешить либо запретить работу с аккаунтом.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="enabled">Разрешенность</param>
        void SetAccountEnabled([NotNull] string id, bool enabled);

        /// <summary>
        /// Сменить код МРИ на указанный.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="mriCode">Идентификатор МРИ</param>
        void SetAccountMriCode([NotNull] string id, [CanBeNull] string mriCode);

        /// <summary>
        /// Заменить текущий сертификат на указанный.
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="certificateThumbprint">Отпечаток сертификата</param>
        void SetAccountCertificate([NotNull] string id, [NotNull] string certificateThumbprint);

        /// <summary>
        /// Вытащить с сервера все организации, привязанные к аккаунту
        /// </summary>
        /// <param name="id">Идентификатор</param>
        void SyncAccountWithServer([NotNull] string id);
    }
}
