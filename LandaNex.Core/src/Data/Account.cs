/*
 * Holds one account as a persisted entity: its identifiers, server and group names, a stored
 * certificate, a title and one latest-package timestamp per package kind. Construction and Update
 * both go through SetProperties. SetProperties stores the certificate as bytes, then builds the
 * title from the Inn read off that certificate and from the server name. Reads and writes of
 * package marks by type are handed to an AccountPackageMarks object built over this instance.
 * Organization lists are reached through accessor factories keyed on the account. Equality and
 * hashing cover every identifier, name and timestamp, plus the certificate bytes.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.Accounts;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Settings.Shared;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class Account : IEquatable<Account>, IAccount, IServerAccount, IAccountPackageMarks
    {
        [OnlyForNHibernate]
        private Account()
        {
            // All eleven timestamps start at the shared minimal database date rather than
            // default(DateTime). CopyFrom, Equals and GetHashCode each read all eleven of them.
            LatestPackageDateTime =
                LatestFnsPackageDateTime =
                    LatestFnsGprPackageDateTime =
                        LatestPfrPackageDateTime =
                            LatestLetterPackageDateTime =
                                LatestIonPackageDateTime =
                                    LatestIon534PackageDateTime =
                                        LatestStatPackageDateTime =
                                            LatestFssPackageDateTime =
                                                LatestFns534SubmissionPackageDateTime =
                                                    LatestSfrReportPackageDateTime =
                                                        DateTimeConstant.MinimalDBDateTimeUTC;
            // Created last and given this instance. IsPackageMarkEmpty, GetLastPackageTime and
            // SetLastPackageTime all go through it.
            accountPackageMarks = new AccountPackageMarks(this);
        }

        /// <summary>
        /// Chains to the private constructor first, so the timestamps and the marks object exist
        /// before SetProperties runs. The new random id cannot change afterwards, because the field
        /// is readonly.
        /// </summary>
        internal Account([NotNull] Guid abonentId,
                         [NotNull] Guid userId,
                         [NotNull] Guid portalUserId,
                         [CanBeNull] string serverName,
                         [CanBeNull] string groupName,
                         [NotNull] Cryptography.Certificate x509Certificate,
                         bool disabled = false)
            : this()
        {
            id = Guid.NewGuid();
            SetProperties(abonentId, userId, portalUserId, serverName, x509Certificate, disabled, groupName);
        }

        /// <summary>
        /// Each read asks the factory for an accessor bound to this account. FindHeadOrganization
        /// and RebindOrgs both use it.
        /// </summary>
        public IOrganizationsAccessor<Core.Data.Subjects.IOrganization> FnsOrganizations => FnsOrganizationsAccessor.Factory.Get(this);

        public IOrganizationsAccessor<Subjects.PFR.IPFROrganization> PfrOrganizations => PfrOrganizationsAccessor.Factory.Get(this);

        /// <summary>
        /// True only when MriCode is neither null nor empty; a whitespace-only code counts as
        /// present.
        /// </summary>
        public bool HasMriCode => !string.IsNullOrEmpty(MriCode);

        public string MriCode { get; set; }

        /// <summary>
        /// Copies every data field except the id, which stays this instance's own. Two accounts
        /// with different ids therefore still compare unequal after the copy. The title is copied
        /// as is rather than regenerated, and it passes through truncation again.
        /// </summary>
        public void CopyFrom(IAccount account)
        {
            // Static object.Equals is true for the same instance, or for another Account whose
            // fields all already match, and then the copy is skipped. A null argument is not
            // caught here and fails on the first property read.
            if (Equals(account, this))
                return;

            AbonentId = account.AbonentId;
            UserId = account.UserId;
            PortalUserId = account.PortalUserId;
            HeadOrgId = account.HeadOrgId;
            ServerName = account.ServerName;
            GroupName = account.GroupName;
            SetCertificate(account.Certificate);
            SetTitle(account.Title);
            Disabled = account.Disabled;
            LatestPackageDateTime = account.LatestPackageDateTime;
            LatestFnsPackageDateTime = account.LatestFnsPackageDateTime;
            LatestFnsGprPackageDateTime = account.LatestFnsGprPackageDateTime;
            LatestPfrPackageDateTime = account.LatestPfrPackageDateTime;
            LatestLetterPackageDateTime = account.LatestLetterPackageDateTime;
            LatestIonPackageDateTime = account.LatestIonPackageDateTime;
            LatestIon534PackageDateTime = account.LatestIon534PackageDateTime;
            LatestStatPackageDateTime = account.LatestStatPackageDateTime;
            LatestFssPackageDateTime = account.LatestFssPackageDateTime;
            LatestSfrReportPackageDateTime = account.LatestSfrReportPackageDateTime;
            LatestFns534SubmissionPackageDateTime = account.LatestFns534SubmissionPackageDateTime;
            MriCode = account.MriCode;
        }

        public DateTime LatestPackageDateTime { get; set; }
        public DateTime LatestPfrPackageDateTime { get; set; }
        public DateTime LatestLetterPackageDateTime { get; set; }
        public DateTime LatestIonPackageDateTime { get; set; }
        public DateTime LatestFnsGprPackageDateTime { get; set; }
        public DateTime LatestFnsPackageDateTime { get; set; }
        public DateTime LatestIon534PackageDateTime { get; set; }
        public DateTime LatestStatPackageDateTime { get; set; }
        public DateTime LatestFssPackageDateTime { get; set; }
        public DateTime LatestFns534SubmissionPackageDateTime { get; set; }
        public DateTime LatestSfrReportPackageDateTime { get; set; }

        /// <summary>
        /// These three methods hand the call to accountPackageMarks, keyed by the package info
        /// type.
        /// </summary>
        public bool IsPackageMarkEmpty(Type packageInfoType)
        {
            return accountPackageMarks.IsPackageMarkEmpty(packageInfoType);
        }

        public DateTime GetLastPackageTime(Type packageInfoType)
        {
            return accountPackageMarks.GetLastPackageTime(packageInfoType);
        }

        public void SetLastPackageTime(Type packageInfoType, DateTime value)
        {
            accountPackageMarks.SetLastPackageTime(packageInfoType, value);
        }

        /// <summary>
        /// Not stored: each read parses the Inn from the stored certificate bytes again.
        /// </summary>
        public string Login => Inn;

        public Guid AbonentId { get; private set; }
        public Guid UserId { get; private set; }
        public Guid PortalUserId { get; private set; }
        /// <summary>
        /// The only identifier with a public setter. SetProperties and Update leave it alone, so it
        /// changes only here or in CopyFrom.
        /// </summary>
        public Guid HeadOrgId { get; set; }

        /// <summary>
        /// Searches only the Fns organizations, matching on id, and returns null when none matches.
        /// </summary>
        public Subjects.IOrganization FindHeadOrganization() => FnsOrganizations.FirstOrDefault(organization => organization.Id == HeadOrgId);

        /// <summary>
        /// Same lookup, but a missing head organization throws ApplicationException whose message
        /// includes ToString().
        /// </summary>
        public Subjects.IOrganization GetHeadOrganization()
        {
            var headOrganization = FindHeadOrganization();
            if (headOrganization == null)
                throw new ApplicationException("Не найдена головная организация для пользователя " + ToString());
            return headOrganization;
        }

        /// <summary>
        /// Throws when AbonentId or UserId is Guid.Empty. PortalUserId is not checked.
        /// </summary>
        public void CheckIsUpdated()
        {
            if (AbonentId.Equals(Guid.Empty) ||
                UserId.Equals(Guid.Empty))
                throw new AccountNeedToBeUpdatedException(this);
        }

        public bool Disabled { get; set; }

        /// <summary>
        /// Wraps the current certificate in a new Certificate entity on every call, so each result
        /// gets its own random id; Certificate equality still goes by content.
        /// </summary>
        public ICertificate GetCertificate() => new Certificate(Certificate);

        public string ToUIString() => new AccountUI(this).ToString();

        public IAccountKey GetAccountKey() => new AccountKey(PortalUserId, AbonentId, UserId);

        public void RebindOrgs()
        {
            FnsOrganizations.UpdateAccount(this);
            PfrOrganizations.UpdateAccount(this);
        }

        /// <summary>
        /// Reapplies every field the constructor sets and regenerates the title, then sets MriCode.
        /// HeadOrgId and the timestamps keep their values.
        /// </summary>
        public void Update(Guid abonentId, Guid userId, Guid portalUserId, string newServerName, string newGroupName,
                           Cryptography.Certificate newCertificate, bool newDisabled, string newMriCode)
        {
            SetProperties(abonentId, userId, portalUserId, newServerName, newCertificate, newDisabled, newGroupName);
            MriCode = newMriCode;
        }

        /// <summary>
        /// Formats the title, followed by the UserId in parentheses after "ID:".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} (ID: {1})", title, UserId);
        }

        /// <summary>
        /// Only the serialized bytes are kept; the Certificate property parses them back through
        /// certificateAccessor on each read.
        /// </summary>
        public void SetCertificate([NotNull] Cryptography.Certificate certificate)
        {
            certificateContent = certificate.Serialize();
        }

        /// <summary>
        /// The order matters. GenerateTitle reads ServerName and the Inn taken from the stored
        /// certificate, so both must be set before the title is built. In the other order the title
        /// would come from the previous values.
        /// </summary>
        private void SetProperties(Guid abonentId,
                                   Guid userId,
                                   Guid portalUserId,
                                   string serverName,
                                   Cryptography.Certificate x509Certificate,
                                   bool disabled,
                                   string groupName)
        {
            AbonentId = abonentId;
            UserId = userId;
            PortalUserId = portalUserId;
            ServerName = serverName;
            // The stored GroupName is cut to its mapped length. The title, however, is built from
            // the uncut argument and is truncated as a whole afterwards.
            GroupName = TruncateGroupName(groupName);
            SetCertificate(x509Certificate);
            Disabled = disabled;
            SetTitle(GenerateTitle(groupName));
        }

        private string TruncateGroupName(string groupName)
        {
            return nHibernateFieldTruncator.GetString("GroupName", groupName);
        }

        /// <summary>
        /// For Inn "123", server "srv" and group "g" the result is "123 на srv, группа g". A null,
        /// empty or whitespace group leaves just "123 на srv".
        /// </summary>
        private string GenerateTitle(string groupName)
        {
            var title = Inn + " на " + ServerName;
            if (!string.IsNullOrWhiteSpace(groupName))
                title += ", группа " + groupName;
            return title;
        }

        /// <summary>
        /// Truncated by the length rule for the "title" field, so a long server or group name can
        /// cut the title short.
        /// </summary>
        private void SetTitle(string titleNew)
        {
            title = nHibernateFieldTruncator.GetString("title", titleNew);
        }

        private string Inn => new CertificateHelper().FindInn(Certificate);

        /// <summary>
        /// Persisted form of the certificate. Equals compares it byte by byte, while GetHashCode
        /// uses only its length.
        /// </summary>
        private byte[] certificateContent;
        private string title;
        [NotNull] private readonly IAccountPackageMarks accountPackageMarks;

        public Guid Id
        {
            get { return id; }
        }

        private readonly NHibernateFieldTruncator nHibernateFieldTruncator = new NHibernateFieldTruncator(typeof(Account));
        private readonly CertificateAccessor certificateAccessor = new CertificateAccessor();

        public string ServerName { get; private set; }
        public string GroupName { get; private set; }

        public Cryptography.Certificate Certificate => certificateAccessor.Get(certificateContent);

        public string Title => title;

        private readonly Guid id;

        /// <summary>
        /// Compares the id and every data field, including the mutable timestamps and the raw
        /// certificate bytes. Accounts with identical data but different ids are unequal, and a
        /// null argument gives false.
        /// </summary>
        public bool Equals(Account account)
        {
            if (account == null)
                return false;
            if (!Equals(id, account.id))
                return false;
            if (!Equals(AbonentId, account.AbonentId))
                return false;
            if (!Equals(UserId, account.UserId))
                return false;
            if (!Equals(PortalUserId, account.PortalUserId))
                return false;
            if (!Equals(HeadOrgId, account.HeadOrgId))
                return false;
            if (!EnumerableEqualityComparer.AreEqual(certificateContent, account.certificateContent))
                return false;
            if (!Equals(Disabled, account.Disabled))
                return false;
            if (!Equals(ServerName, account.ServerName))
                return false;
            if (!Equals(GroupName, account.GroupName))
                return false;
            if (!Equals(title, account.title))
                return false;
            if (!Equals(LatestPackageDateTime, account.LatestPackageDateTime))
                return false;
            if (!Equals(LatestFnsPackageDateTime, account.LatestFnsPackageDateTime))
                return false;
            if (!Equals(LatestFnsGprPackageDateTime, account.LatestFnsGprPackageDateTime))
                return false;
            if (!Equals(LatestPfrPackageDateTime, account.LatestPfrPackageDateTime))
                return false;
            if (!Equals(LatestLetterPackageDateTime, account.LatestLetterPackageDateTime))
                return false;
            if (!Equals(LatestIonPackageDateTime, account.LatestIonPackageDateTime))
                return false;
            if (!Equals(LatestIon534PackageDateTime, account.LatestIon534PackageDateTime))
                return false;
            if (!Equals(LatestStatPackageDateTime, account.LatestStatPackageDateTime))
                return false;
            if (!Equals(LatestFssPackageDateTime, account.LatestFssPackageDateTime))
                return false;
            if (!Equals(LatestSfrReportPackageDateTime, account.LatestSfrReportPackageDateTime))
                return false;
            if (!Equals(LatestFns534SubmissionPackageDateTime, account.LatestFns534SubmissionPackageDateTime))
                return false;
            if (!Equals(MriCode, account.MriCode))
                return false;
            return true;
        }

        /// <summary>
        /// A non-Account argument becomes null after the cast and so yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            return Equals(obj as Account);
        }

        /// <summary>
        /// Rolls in the same fields Equals checks, each step multiplying by 29, so equal accounts
        /// get equal hashes. Because the timestamps are included, setting one changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = id.GetHashCode();
            hashCode = 29 * hashCode + (AbonentId.GetHashCode());
            hashCode = 29 * hashCode + (UserId.GetHashCode());
            hashCode = 29 * hashCode + (PortalUserId.GetHashCode());
            hashCode = 29 * hashCode + (HeadOrgId.GetHashCode());
            // Hashing only the array length stays consistent with the byte-wise check in Equals,
            // since equal contents always have equal lengths.
            hashCode = 29 * hashCode + (certificateContent == null ? 0 : certificateContent.Length);
            hashCode = 29 * hashCode + (Disabled.GetHashCode());
            hashCode = 29 * hashCode + (ServerName == null ? 0 : ServerName.GetHashCode());
            hashCode = 29 * hashCode + (GroupName == null ? 0 : GroupName.GetHashCode());
            hashCode = 29 * hashCode + (title == null ? 0 : title.GetHashCode());
            hashCode = 29 * hashCode + (LatestPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestFnsPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestFnsGprPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestPfrPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestLetterPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestIonPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestIon534PackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestStatPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestFssPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestFns534SubmissionPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (LatestSfrReportPackageDateTime.GetHashCode());
            hashCode = 29 * hashCode + (MriCode == null ? 0 : MriCode.GetHashCode());
            return hashCode;
        }
    }
}
