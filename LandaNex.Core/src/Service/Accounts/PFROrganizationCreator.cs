/*
 * Maps an organization DTO to the PFR registration Organization model: Id, INN, KPP (null becomes
 * empty), full name, registration flags and agreement data. PfrRequisites is read unconditionally,
 * so it must be non-null; the list extractor ensures this.
 */
using System;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class PFROrganizationCreator : IPFROrganizationCreator
    {
        public Organization Create(OrganizationDto org)
        {
            if (org == null)
                throw new ArgumentNullException("org");       

            // DataFromAgreement is null only when all five agreement fields are null. Otherwise it
            // is built field by field: a null AgreementDate becomes default(DateTime), and
            // ChiefCertificate becomes its raw bytes or null. BookkeeperCertificate is always
            // null.
            return new Organization
            {
                OrganizationId = org.Id,
                Inn = org.Inn,
                Kpp = org.Kpp ?? string.Empty,
                OrganizationName = org.FullName,
                DataFromAgreement = AreDataFromAgreementFieldsNulls(org)
                    ? null
                    : new DataFromAgreement
                      {
                          RegNumbers = org.PfrRequisites.RegNumbers,
                          AgreementNumber = org.PfrRequisites.AgreementNumber,
                          AgreementDate = org.PfrRequisites.AgreementDate ?? default(DateTime),
                          UpfrCode = org.PfrRequisites.UpfrCode,
                          ChiefCertificate = org.PfrRequisites.ChiefCertificate != null ? org.PfrRequisites.ChiefCertificate.RawData : null,
                          BookkeeperCertificate = null
                      },
                NeedsRegistration = org.PfrRequisites.NeedsRegistration,
                WhyNeedsRegistration = org.PfrRequisites.WhyNeedsRegistration,
            };
        }

        /// <summary>
        /// True only when every one of the five fields is null. For example, if only UpfrCode is
        /// set this returns false, and the caller builds a DataFromAgreement whose other fields are
        /// null and whose AgreementDate is default(DateTime).
        /// </summary>
        private static bool AreDataFromAgreementFieldsNulls(OrganizationDto org)
        {
            return org.PfrRequisites.RegNumbers == null
                   && org.PfrRequisites.UpfrCode == null
                   && org.PfrRequisites.ChiefCertificate == null
                   && org.PfrRequisites.AgreementNumber == null
                   && org.PfrRequisites.AgreementDate == null;
        }
    }
}
