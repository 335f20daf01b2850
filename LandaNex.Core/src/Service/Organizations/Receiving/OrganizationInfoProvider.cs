/*
 * Fetches organization data from the remote API on behalf of an account and converts the result to
 * OrganizationInfo through the injected creator. The lookup goes either by organization id or by
 * INN with an optional KPP. Each call builds a fresh API client for the account and sends the
 * account key with the request. The INN/KPP lookup requires exactly one match and throws
 * ApplicationException with a user-facing message when there are none or several.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using KE.API.AbonentsService.Organizatons;
using LandaNex.Common.Tools.Extensions;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations.Receiving
{
    public class OrganizationInfoProvider : IOrganizationInfoProvider
    {
        public OrganizationInfoProvider(
            [NotNull] IKELiteApiClientFactory landaNexApiClientFactory,
            [NotNull] IOrganizationInfoCreator organizationInfoCreator)
        {
            if(landaNexApiClientFactory == null)
                throw new ArgumentNullException("landaNexApiClientFactory");
            if(organizationInfoCreator == null)
                throw new ArgumentNullException("organizationInfoCreator");

            this.landaNexApiClientFactory = landaNexApiClientFactory;
            this.organizationInfoCreator = organizationInfoCreator;
        }

        public OrganizationInfo Get(IAccount account, Guid organizationId)
        {
            if(account == null)
                throw new ArgumentNullException("account");

            // The client is created per call rather than kept, so it always matches the account
            // that is passed in.
            var client = landaNexApiClientFactory.CreateFor(account);
            OrganizationDto content = client.V1.OrganizationsClient.GetOrganization(account.GetAccountKey(), organizationId);
            return organizationInfoCreator.Create(content, account);
        }

        public OrganizationInfo Get(IAccount account, [NotNull] string inn, [CanBeNull] string kpp = null)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(inn == null)
                throw new ArgumentNullException("inn");

            var client = landaNexApiClientFactory.CreateFor(account);
            // The result is materialized once so the length checks and Single below do not
            // enumerate it again; a null kpp is forwarded to the client unchanged.
            OrganizationDto[] organizations = client.V1.OrganizationsClient.GetOrganizations(account.GetAccountKey(), inn, kpp).ToArray();

            // In both error messages a missing KPP is shown as the fixed text 'не указан' instead
            // of being left empty.
            if(organizations.Length == 0)
                throw new ApplicationException(
                    $"Организация c ИНН '{inn}'/КПП '{kpp ?? "не указан"}' не найдена в системе. Возможно, выбран сертификат, несоответствующий пользователю, или адрес сервера указан некорректно, либо данные организации указанны неверно. Если ошибка будет повторяться, обратитесь в техподдержку.");
            if(organizations.Length > 1)
                throw new ApplicationException($"Найдено несколько организаций c ИНН '{inn}'/КПП '{kpp ?? "не указан"}'. Если ошибка будет повторяться, обратитесь в техподдержку.");
            // The length is exactly 1 at this point, so Single cannot throw.
            return organizationInfoCreator.Create(organizations.Single(), account);
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IOrganizationInfoCreator organizationInfoCreator;
    }
}
