using System;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    /// <summary>
    /// Описывает организацию.
    /// </summary>
    [ComVisible(false)]
    public interface IOrganizationDescriptor : IIdentifiedEntity
    {
        /// <summary>
        /// Возвращает ИНН организации.
        /// </summary>
        string Inn
        {
            // Inn, Kpp and Title are never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает КПП организации.
        /// </summary>
        string Kpp
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает название организации.
        /// </summary>
        string Title
        {
            [NotNull]
            get;
        }

        /// <summary>
        /// Возвращает регистрационный номер.
        /// </summary>
        string RegNumber
        {
            // RegNumber may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает код УПФР.
        /// </summary>
        [CanBeNull]
        string UpfrCode
        {
            // UpfrCode may be null.
            get;
        }

        /// <summary>
        /// Возвращает номер соглашения.
        /// </summary>
        string AgreementNumber
        {
            // AgreementNumber may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает дату соглашения.
        /// </summary>
        DateTime? AgreementDateTime
        {
            // Null when no agreement date is set. The value type is nullable for that reason.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает признак необходимости регистрации.
        /// </summary>
        bool NeedsRegistration
        {
            // When this flag is true, WhyNeedsRegistration below may hold the reason.
            get;
        }

        /// <summary>
        /// Возвращает причину необходимости регистрации.
        /// </summary>
        string WhyNeedsRegistration
        {
            // WhyNeedsRegistration may be null.
            [CanBeNull]
            get;
        }

        /// <summary>
        /// Возвращает сертификат руководителя организации.
        /// </summary>
        ICertificateDescriptor ChiefCertificate
        {
            // ChiefCertificate may be null, unlike the account's certificate.
            [CanBeNull]
            get;
        }
    }
}
