using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Hidden from COM, so only .NET callers see this descriptor.
    /// </summary>
    [ComVisible(false)]
    public interface IAccountDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает идентификатор аккаунта.
        /// </summary>
        string AccountId
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Enabled is switched through IAccountService.SetAccountEnabled.
        /// </summary>
        bool Enabled
        {
            get;
        }
        
        /// <summary>
        /// Возвращает адрес сервера.
        /// </summary>
        string ServerName
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает логин.
        /// </summary>
        string Login
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает пароль.
        /// </summary>
        string Password
        {
            // Password is non-null and is returned as plain text in a string.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает описание пользователя.
        /// </summary>
        string Title
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает код МРИ.
        /// </summary>
        string MriCode
        {
            // MriCode may be null. IAccountService.SetAccountMriCode also accepts null for it.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Вернуть список организаций, к которым привязан аккаунт
        /// </summary>
        [NotNull]
        ICollection<IOrganizationDescriptor> GetOrganizations();

        /// <summary>
        /// Возвращает сертификат.
        /// </summary>
        ICertificateDescriptor Certificate
        {
            // Certificate is never null, so an account always carries a certificate.
            // IAccountService.SetAccountCertificate replaces it by thumbprint.
            [NotNull]
            get;
        }
    }
}
