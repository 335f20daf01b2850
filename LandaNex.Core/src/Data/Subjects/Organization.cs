/*
 * Organization subject holding INN, KPP, a truncated title, registration data and the serial
 * numbers of three certificates, linked to an account. Certificate properties keep only the serial
 * number on set and look the certificate up through CertificatesCache on every get. The SFR
 * registration number and UPFR code are read from the account's PFR organizations, so they need an
 * account; GetAccount and GetOrganizationId throw ApplicationException when their link is missing.
 * Equality and hashing cover the same set of stored fields, including Account but not Id.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public class Organization : IOrganization
    {
        #region ISubject members

        public Guid Id { get; private set; }

        public string Inn => inn;

        public string Kpp => kpp;

        public string Title => title.GetStringSafely();

        public string GetFullTitle()
        {
            // Wraps the title in quotes and appends the INN-KPP text from GetInnKpp in
            // parentheses.
            return $"\"{Title}\" ({this.GetInnKpp()})";
        }

        #endregion

        internal const string _Account = "Account";
        internal const string _OrganizationId = "OrganizationId";
        internal const string _Id = "Id";

        #region ISubjectInternal members

        public IAccount Account { get; set; }

        public string FssRegNumber { get; set; }

        public string SfrRegNumber
        {
            get
            {
                var pfrOrganization = FindSuitablePfrOrganization();
                // First registration number of the matching PFR organization, or null when none
                // matches or it has no numbers; with no account GetAccount throws instead.
                return pfrOrganization?.RegNumbers?.FirstOrDefault();
            }
        }

        public string UpfrCode => FindSuitablePfrOrganization()?.UpfrCode;

        public string Okpo { get; set; }

        public string StatInspection { get; set; }

        public ICertificate FssCertificate
        {
            get => FindCertificate(fssCertificateSN);
            // Only the serial number is kept; assigning null clears it, and the getter looks the
            // certificate up again on every read.
            set => fssCertificateSN = value?.SerialNumber;
        }

        public ICertificate SignCertificate
        {
            get => FindCertificate(signCertificateSN);
            set => signCertificateSN = value?.SerialNumber;
        }

        public ICertificate SfrCertificate
        {
            get => FindCertificate(sfrCertificateSN);
            set => sfrCertificateSN = value?.SerialNumber;
        }

        public Guid OrganizationId { get; set; }

        public string InnKppInnFl { get; set; }

        public string SubjectId => OrganizationId.ToString();

        public string SubjectType => "Organization";

        public IAccount GetAccount()
        {
            var account = Account;
            // Throws rather than returning null, so callers past this point always hold an
            // account.
            if (account == null)
                throw new ApplicationException($"Организации c ИНН-КПП = \"{this.GetInnKpp()}\" не сопоставлен пользователь");
            return account;
        }

        public Guid GetOrganizationId()
        {
            // An empty OrganizationId is treated as unlinked; the account, if present, has
            // CheckIsUpdated called before the exception is thrown.
            if (OrganizationId.Equals(Guid.Empty))
            {
                Account?.CheckIsUpdated();
                throw new ApplicationException($"Организации {GetFullTitle()} не сопоставлен пользователь");
            }

            return OrganizationId;
        }

        public void Update(Guid orgId, string innKppInnFl, string newInn, string newKpp, string newTitle, string newOkpo, string newStatInspection)
        {
            // The extended fields are set first; the protected overload then replaces INN and KPP
            // and truncates the new title.
            OrganizationId = orgId;
            InnKppInnFl = innKppInnFl;
            Okpo = newOkpo;
            StatInspection = newStatInspection;
            Update(newInn, newKpp, newTitle);
        }

        public virtual Cryptography.Certificate[] GetCertificates(ISubjectDetailsCacheService subjectDetailsCacheService)
        {
            // A found certificate is returned as a one-item array; when the cache finds none the
            // result is null, not an empty array.
            var fssCertificate = subjectDetailsCacheService.FindCertificate(this);
            return fssCertificate != null ? new[] {fssCertificate} : null;
        }

        public IPFROrganization FindSuitablePfrOrganization()
        {
            var account = GetAccount();
            var pfrOrgsAll = account.PfrOrganizations;
            // With an empty UserId the PFR organization is matched by INN and KPP, otherwise only
            // by OrganizationId; the first match wins.
            if (account.UserId == Guid.Empty)
                return pfrOrgsAll.FirstOrDefault(org => org.Inn == Inn && org.Kpp == Kpp);
            return pfrOrgsAll.FirstOrDefault(org => org.OrganizationId == OrganizationId);
        }

        #endregion

        #region ISubjectInternal static members

        /// <summary>
        /// A member path through Account to its Id, typed as Guid.
        /// </summary>
        public static readonly Field AccountIdField = new Field(typeof(Organization), "Account.Id", typeof(Guid));
        public static readonly Field OrgIdField = new Field(typeof(Organization), nameof(OrganizationId), typeof(Guid));
        public static readonly Field IdField = new Field(typeof(Organization), nameof(Id), typeof(Guid));
        public static readonly Field InnKppInnFlField = new Field(typeof(Organization), nameof(InnKppInnFl));
        public static readonly Field StatInspectionField = new Field(typeof(Organization), nameof(StatInspection));

        #endregion

        #region ISubject construct

        public Organization([NotNull] IAccount account,
                            Guid organizationId,
                            [CanBeNull] string innKppInnFl,
                            string inn,
                            string kpp,
                            [CanBeNull] string title,
                            string okpo,
                            string statInspection)
        {
            // Every new instance gets a fresh Id, which equality ignores.
            Id = Guid.NewGuid();
            Account = account;

            this.inn = inn;
            this.kpp = kpp;
            // The title goes through the truncator; INN and KPP are stored as given.
            SetTitle(title);

            OrganizationId = organizationId;
            InnKppInnFl = innKppInnFl;
            Okpo = okpo;
            StatInspection = statInspection;
        }

        [OnlyForNHibernate]
        internal Organization()
        {
            // Id is assigned here as well, so it is not Guid.Empty after construction.
            Id = Guid.NewGuid();
        }

        #endregion

        #region Sorting

        public int CompareTo(object obj)
        {
            // Ordering is by Id only; against any object that is not an Organization, null
            // included, this instance reports itself as less.
            return (obj is Organization other ? Id.CompareTo(other.Id) : -1);
        }
        #endregion

        #region ISubject equal

        public override string ToString()
        {
            // E.g. "Organization " followed by the OrganizationId Guid in its default text form.
            return SubjectType + " " + SubjectId;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Runtime types must match exactly, so a subclass instance never equals a plain
            // Organization.
            if (obj.GetType() != GetType())
                return false;
            return Equals((Organization)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Folds the fields compared by Equals with the factor 397, null members
                // contributing 0, so equal organizations hash alike.
                var hashCode = 0;
                hashCode = (hashCode * 397) ^ (fssCertificateSN != null ? fssCertificateSN.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (signCertificateSN != null ? signCertificateSN.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (sfrCertificateSN != null ? sfrCertificateSN.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (inn != null ? inn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (kpp != null ? kpp.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (title != null ? title.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InnKppInnFl != null ? InnKppInnFl.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ OrganizationId.GetHashCode();
                hashCode = (hashCode * 397) ^ (Okpo != null ? Okpo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (StatInspection != null ? StatInspection.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FssRegNumber != null ? FssRegNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Account != null ? Account.GetHashCode() : 0);
                return hashCode;
            }
        }

        protected bool Equals(Organization other)
        {
            if (other is null)
                return false;
            // Compares the raw fields, the title as stored after truncation, FssRegNumber and the
            // Account by its own Equals; Id and the looked-up certificates take no part.
            return string.Equals(fssCertificateSN, other.fssCertificateSN)
                   && string.Equals(signCertificateSN, other.signCertificateSN)
                   && string.Equals(sfrCertificateSN, other.sfrCertificateSN)
                   && string.Equals(inn, other.inn)
                   && string.Equals(kpp, other.kpp)
                   && string.Equals(title, other.title)
                   && string.Equals(InnKppInnFl, other.InnKppInnFl)
                   && OrganizationId.Equals(other.OrganizationId)
                   && string.Equals(Okpo, other.Okpo)
                   && string.Equals(StatInspection, other.StatInspection)
                   && string.Equals(FssRegNumber, other.FssRegNumber)
                   && Equals(Account, other.Account);
        }

        #endregion

        #region ISubjectInternal private members

        protected void Update(string newInn, string newKpp, string newTitle)
        {
            inn = newInn;
            kpp = newKpp;
            SetTitle(newTitle);
        }

        private static ICertificate FindCertificate(string serialNumber)
        {
            return CertificatesCache.FindCertificateBySerialNumber(serialNumber, CertificateManager.GetOrDefaultCertificateBySerialNumber);
        }

        private void SetTitle(string titleNew)
        {
            // Uses the static truncator shared by all organizations, with the limit it holds for
            // the "title" field.
            title = organizationFieldTruncator.GetString(nameof(title), titleNew);
        }

        #endregion

        #region ISubjectInternal private fields

        private string fssCertificateSN;
        private string signCertificateSN;
        private string sfrCertificateSN;
        private static readonly NHibernateFieldTruncator organizationFieldTruncator = new NHibernateFieldTruncator(typeof(Organization));
        private string inn;
        private string kpp;
        private string title;
        #endregion
    }
}
