/*
 * Maps the pension-fund requisites of an organization record into the API shape. With no
 * requisites at all, the result is null. The agreement block is left null only when all five of
 * its source fields are null. Registration flags are copied either way.
 */
using System.Linq;
using KE.API.AbonentsService.Organizatons;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Organizations
{
    public class OrganizationPfrRequisitesCreator : IOrganizationPfrRequisitesCreator
    {
        /// <summary>
        /// Returns null when the record has no pension-fund requisites; organizationDto itself must
        /// not be null, as it is not checked.
        /// </summary>
        public OrganizationPfrRequisites CreateOrDefault(OrganizationDto organizationDto)
        {
            if(organizationDto.PfrRequisites == null)
                return null;
            return new OrganizationPfrRequisites
                {
                    DataFromAgreement = AreDataFromAgreementFieldsNulls(organizationDto) ? null : new DataFromAgreement
                        {
                            RegNumbers = organizationDto.PfrRequisites.RegNumbers?.ToList(),
                            AgreementNumber = organizationDto.PfrRequisites.AgreementNumber,
                            AgreementDate = organizationDto.PfrRequisites.AgreementDate.GetValueOrDefault(),
                            UpfrCode = organizationDto.PfrRequisites.UpfrCode,
                            ChiefCertificate = organizationDto.PfrRequisites.ChiefCertificate?.RawData,
                            BookkeeperCertificate = null
                        },
                    NeedsRegistration = organizationDto.PfrRequisites.NeedsRegistration,
                    WhyNeedsRegistration = organizationDto.PfrRequisites.WhyNeedsRegistration
                };
        }

        /// <summary>
        /// Only these five fields decide whether the agreement block exists; BookkeeperCertificate
        /// is not among them.
        /// </summary>
        private static bool AreDataFromAgreementFieldsNulls(OrganizationDto organizationDto)
        {
            return organizationDto.PfrRequisites.RegNumbers == null && organizationDto.PfrRequisites.UpfrCode == null &&
                   organizationDto.PfrRequisites.ChiefCertificate == null && organizationDto.PfrRequisites.AgreementNumber == null &&
                   organizationDto.PfrRequisites.AgreementDate == null;
        }
    }
}
