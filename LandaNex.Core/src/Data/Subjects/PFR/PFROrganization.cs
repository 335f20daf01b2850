/*
 * A PFR-registered organization that adds to Organization its agreement data, registration
 * numbers, registration state and a chief certificate serial number. It is filled by Create or the
 * public constructor, and Update copies a registration Organization into it, touching the
 * agreement fields only when agreement data is present. Registration numbers are held both as an
 * array and as a semicolon-joined string that NHibernate persists, and each setter keeps the other
 * form in step. The chief certificate is resolved from its serial number on every read.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR
{
    public class PFROrganization : Organization, IPFROrganization, IEquatable<PFROrganization>
    {
        public PFROrganization(
            IAccount account,
            Guid orgId,
            string title,
            string inn,
            string kpp,
            string okpo,
            string statInspection,
            string[] regNumbers,
            string upfrCode,
            string agreementNumber,
            DateTime agreementDateTime,
            string chiefCertificateSN)
            : base(account, orgId, null, inn, kpp, title, okpo, statInspection)
        {
            this.chiefCertificateSN = chiefCertificateSN;
            this.agreementDateTime = agreementDateTime;
            this.agreementNumber = agreementNumber;
            this.upfrCode = upfrCode;
            RegNumbers = regNumbers;
        }

        [OnlyForNHibernate]
        private PFROrganization()
        {
            RegNumbers = new string[0];
        }

        public string SubjectType
        {
            get { return "PFROrganization"; }
        }

        public bool Equals(PFROrganization pfrOrganization)
        {
            // Registration numbers are compared through the joined string, so the same numbers in
            // another order count as different.
            return base.Equals(pfrOrganization) && agreementDateTime == pfrOrganization.agreementDateTime && agreementNumber == pfrOrganization.agreementNumber && upfrCode == pfrOrganization.upfrCode && regNumbersCSV == pfrOrganization.regNumbersCSV
                   && chiefCertificateSN == pfrOrganization.chiefCertificateSN;
        }

        public void Update([NotNull] DocumentCirculations.PFRReport.Registration.Organization pfrOrganization)
        {
            var dataFromAgreement = pfrOrganization.DataFromAgreement;
            // Without agreement data, the existing numbers, UPFR code and agreement fields are
            // kept; the certificate serial and registration state below are always overwritten.
            if(dataFromAgreement != null)
            {
                RegNumbers = dataFromAgreement.RegNumbers;
                upfrCode = dataFromAgreement.UpfrCode;
                agreementNumber = dataFromAgreement.AgreementNumber;
                agreementDateTime = dataFromAgreement.AgreementDate;
            }
            chiefCertificateSN = pfrOrganization.ChiefCertificateSerialNumber;
            needsRegistration = pfrOrganization.NeedsRegistration;
            whyNeedsRegistration = pfrOrganization.WhyNeedsRegistration;
            // Name, INN and KPP go through the base Update last.
            Update(pfrOrganization.Inn, pfrOrganization.Kpp, pfrOrganization.OrganizationName);
        }

        public Cryptography.Certificate GetChiefX509Certificate()
        {
            var certificate = ChiefX509Certificate;
            // A null from ChiefX509Certificate, whether no certificate was found or it gave no
            // X509 form, becomes an ApplicationException here.
            if(certificate == null)
                throw new ApplicationException(string.Format("У организации \"{0}\" не найден сертификат руководителя", this));
            return certificate;
        }

        public Cryptography.Certificate ChiefX509Certificate { get { return ChiefCertificate?.GetX509Certificate(); } }

        public ICertificate ChiefCertificate
        {
            get { return FindCertificate(chiefCertificateSN); }
            // Only the serial number is kept, and assigning null clears it.
            set { chiefCertificateSN = value != null ? value.SerialNumber : null; }
        }

        public string[] RegNumbers
        {
            get { return regNumbers; }
            private set
            {
                // The array is cloned, so later changes to the caller's array do not reach this
                // object, and null becomes an empty array. For example, {"1", "2"} gives the CSV
                // "1;2", while an empty array gives a null CSV.
                regNumbers = value == null ? new string[0] : (string[]) value.Clone();
                regNumbersCSV = !regNumbers.IsEmpty() ? TextHelper.Join(";", regNumbers) : null;
            }
        }

        public string UpfrCode { get { return upfrCode; } set { upfrCode = value; } }

        public string AgreementNumber { get { return agreementNumber; } }

        public DateTime AgreementDateTime { get { return agreementDateTime; } }

        public bool NeedsRegistration { get { return needsRegistration; } }

        public string WhyNeedsRegistration { get { return whyNeedsRegistration; } }

        public override Cryptography.Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            // Unlike GetChiefX509Certificate this does not throw; when the chief certificate is
            // missing, the array holds a null element.
            return new[] {ChiefX509Certificate};
        }

        public static PFROrganization Create([NotNull] IAccount account, [NotNull] DocumentCirculations.PFRReport.Registration.Organization pfrOrganization)
        {
            if(account == null)
                throw new ArgumentNullException("account");
            if(pfrOrganization == null)
                throw new ArgumentNullException("pfrOrganization");
            // The private constructor starts with empty registration numbers, and Account and
            // OrganizationId are set before Update copies the rest.
            var organization = new PFROrganization
                {
                    Account = account,
                    OrganizationId = pfrOrganization.OrganizationId
                };
            organization.Update(pfrOrganization);
            return organization;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", TextHelper.Join(",", regNumbersCSV), Id, OrganizationId);
        }

        private static ICertificate FindCertificate(string serialNumber)
        {
            return CertificatesCache.FindCertificateBySerialNumber(serialNumber, CertificateManager.GetOrDefaultCertificateBySerialNumber);
        }

        [OnlyForNHibernate]
        private string RegNumbersCSV
        {
            get { return regNumbersCSV; }
            set
            {
                regNumbersCSV = value;
                // Reverses the setter above: "1; 2;;" is split on semicolons without empty entries
                // and trimmed to {"1", "2"}, while null gives an empty array. The stored CSV is
                // kept as given, not re-joined.
                regNumbers = value != null ? value.SplitRemoveEmptyEntries(';').Select(r => r.Trim()).ToArray() : new string[0];
            }
        }

        public static readonly Field AccountIdField = new Field(typeof(PFROrganization), _Account + "." + _Id, typeof(Guid));
        public static readonly Field OrgIdField = new Field(typeof(PFROrganization), _OrganizationId, typeof(Guid));

        private string whyNeedsRegistration;
        private string[] regNumbers;
        private string regNumbersCSV;
        private string upfrCode;
        private string agreementNumber;
        /// <summary>
        /// Until agreement data arrives, the date holds the minimal database date, and
        /// needsRegistration stays true until Update says otherwise.
        /// </summary>
        private DateTime agreementDateTime = DateTimeExtensions.MinimalDbDateTime;
        private bool needsRegistration = true;
        private string chiefCertificateSN;
    }
}
