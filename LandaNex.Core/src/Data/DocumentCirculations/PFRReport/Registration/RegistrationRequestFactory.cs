/*
 * Builds RegistrationRequest objects from an Organization. It copies the organization id and the
 * agreement fields, then attaches chief certificate content, taken either from the stored
 * agreement data or from a certificate passed in.
 */
using System;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class RegistrationRequestFactory : IRegistrationRequestFactory
    {
        public RegistrationRequest Create(Organization organization)
        {
            var request = CreateRequestWithoutCertificates(organization);
            request.ChiefCertificateContent = organization.DataFromAgreement.ChiefCertificate;
            return request;
        }

        public RegistrationRequest Create(Organization organization, Cryptography.Certificate chiefCertificate)
        {
            var request = CreateRequestWithoutCertificates(organization);
            if (chiefCertificate != null)
            {
                // The serialized certificate fills the one certificate field that both properties
                // share. A null certificate leaves the content null.
                request.ChiefCertificateContent = chiefCertificate.Serialize();
                request.BookkeeperCertificateContent = chiefCertificate.Serialize();
            }
            return request;
        }

        /// <summary>
        /// Both Create overloads go through here, so organization and its DataFromAgreement must
        /// both be non-null, because the agreement fields are read directly.
        /// </summary>
        private RegistrationRequest CreateRequestWithoutCertificates(Organization organization)
        {
            var result = new RegistrationRequest();
            // AgreementDate is read through its getter, so the request receives the
            // GetCorrectForDb-adjusted date rather than the stored one.
            DataFromAgreement dataFromAgreement = organization.DataFromAgreement;
            result.OrganizationId = organization.OrganizationId;
            // Agreement date and number are taken from DataFromAgreement.
            result.AgreementDate = dataFromAgreement.AgreementDate;
            result.AgreementNumber = dataFromAgreement.AgreementNumber;
            // The array reference is assigned, so the request and the agreement data share one
            // RegNumbers array.
            result.RegNumbers = dataFromAgreement.RegNumbers;
            result.UpfrCode = dataFromAgreement.UpfrCode;
            return result;
        }
    }
}
