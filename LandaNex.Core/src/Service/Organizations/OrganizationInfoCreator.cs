/*
 * Builds an OrganizationInfo from an organization record and the abonent and user ids of an
 * account. Both public Create overloads check their arguments for null before anything is read.
 * CreateInternal then fills the top-level object, and CreateDetails fills the details block. The
 * statistics and pension-fund parts of the details come from the two injected creators, and either
 * may come back null.
 */
using System;
using JetBrains.Annotations;
using KE.API.AbonentsService;
using KE.API.AbonentsService.Organizatons;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations
{
    public class OrganizationInfoCreator : IOrganizationInfoCreator
    {
        /// <summary>
        /// Injected creators that supply the optional requisites sections. Each CreateDetails call
        /// uses them.
        /// </summary>
        private readonly IOrganizationStatRequisitesCreator statRequisitesCreator;
        private readonly IOrganizationPfrRequisitesCreator pfrRequisitesCreator;

        public OrganizationInfoCreator(
            [NotNull] IOrganizationStatRequisitesCreator statRequisitesCreator,
            [NotNull] IOrganizationPfrRequisitesCreator pfrRequisitesCreator
        )
        {
            // Null dependencies are rejected here, so the failure shows at construction instead of
            // later, during the first Create call.
            this.statRequisitesCreator = statRequisitesCreator ?? throw new ArgumentNullException(nameof(statRequisitesCreator));
            this.pfrRequisitesCreator = pfrRequisitesCreator ?? throw new ArgumentNullException(nameof(pfrRequisitesCreator));
        }

        /// <summary>
        /// The two overloads accept different account shapes and pass the same ids to one builder.
        /// </summary>
        public OrganizationInfo Create(OrganizationDto organizationDto, AccountDto account)
        {
            if(organizationDto == null)
                throw new ArgumentNullException(nameof(organizationDto));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return CreateInternal(organizationDto, account.AbonentId, account.UserId);
        }

        public OrganizationInfo Create(OrganizationDto organizationDto, IAccount account)
        {
            if(organizationDto == null)
                throw new ArgumentNullException(nameof(organizationDto));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return CreateInternal(organizationDto, account.AbonentId, account.UserId);
        }

        /// <summary>
        /// The ids become strings through Guid.ToString(), which uses the standard hyphenated
        /// 32-hex-digit form.
        /// </summary>
        private OrganizationInfo CreateInternal(OrganizationDto organizationDto, Guid abonentId, Guid userId)
        {
            // The certificate is rebuilt from its raw bytes; without one, SignCertificate stays
            // null.
            var cert = organizationDto.Certificate == null ? null : new Certificate(organizationDto.Certificate.RawData);
            // RegistrationSource is always left null, and Id is copied as the string form of the
            // record's Id.
            var organizationInfo = new OrganizationInfo
                {
                    Id = organizationDto.Id.ToString(),
                    Abonent = new IdInfo(abonentId.ToString()),
                    User = new IdInfo(userId.ToString()),
                    Details = CreateDetails(organizationDto),
                    RegistrationSource = null,
                    SignCertificate = cert
                };
            return organizationInfo;
        }

        private OrganizationDetailsInfo CreateDetails(OrganizationDto organizationDto)
        {
            // Kpp is the only field given a fallback: a null Kpp becomes an empty string. Inn,
            // InnKppInnFl and FullName are copied as they are, nulls included. Each requisites
            // section is null whenever its creator returns null.
            return new OrganizationDetailsInfo
                {
                    Inn = organizationDto.Inn,
                    Kpp = organizationDto.Kpp ?? string.Empty,
                    InnKppInnFl = organizationDto.InnKppInnFl,
                    FullName = organizationDto.FullName,
                    OrganizationStatRequisites = statRequisitesCreator.CreateOrDefault(organizationDto),
                    OrganizationPfrRequisites = pfrRequisitesCreator.CreateOrDefault(organizationDto),
                    IsMainOrg = organizationDto.IsMainOrg
                };
        }
    }
}
