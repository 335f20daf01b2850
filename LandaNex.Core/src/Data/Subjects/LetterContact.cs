/*
 * Letter recipient contact held as value data: a ContactId, a title cut to its stored length, a
 * capability, and enabled and address-book flags, plus an Id that plays no part in equality. The
 * public constructors build it from raw values or from a controlling-unit DTO and route the fields
 * through SetProperties, so title truncation always applies; Update later copies another contact's
 * data onto this one when the ContactIds match.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using EC = KE.API.Contacts.Model.PossibleContactCapabilities;

using System;



using KE.API.Contacts.Model;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public class LetterContact : IEquatable<LetterContact>, ILetterContact
    {
        internal const string _Id = "Id";
        internal const string _ContactId = "ContactId";
        internal const string _Title = "Title";

        [Obsolete("Используется только в ИИ. LandaNex-3919")]
        public LetterContact(Guid id, string contactId, [NotNull]string name, ContactCapability contactCapability, bool enabled, bool inAddressBook)
            : this(id, contactId)
        {
            // The caller sets every flag directly here, unlike the other public constructors.
            SetProperties(name, contactCapability, enabled, inAddressBook);
        }

        public LetterContact(string contactId, [NotNull]string name, ContactCapability contactCapability)
            : this(Guid.NewGuid(), contactId)
        {
            // Enabled is derived from the capability: it is true only when the
            // PriorityNotification flag is set, and InAddressBook stays false.
            SetProperties(name, contactCapability, contactCapability.HasFlag(ContactCapability.PriorityNotification));
        }

        public LetterContact(Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs.ControllingUnitDTO cu)
            : this(Guid.NewGuid(), cu.Code)
        {
            // Pfr-type units map to the Pfr capability pair and all others to the NoPfr pair, with
            // IsActive choosing Active or Inactive; e.g. an inactive Pfr unit gets PfrAndInactive
            // and Enabled false.
            var capability =
                cu.Type == Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs.ControllingUnitType.Pfr
                    ? cu.IsActive ? EC.PfrAndActive : EC.PfrAndInactive
                    : cu.IsActive ? EC.NoPfrAndActive : EC.NoPfrAndInactive;

            SetProperties(cu.Name, capability, cu.IsActive, false);
        }

        [OnlyForNHibernate]
        private LetterContact()
            : this(Guid.NewGuid(), string.Empty)
        {
        }

        /// <summary>
        /// Instance field initializers run before the constructor bodies, so the truncator is ready
        /// by the time SetProperties calls SetTitle.
        /// </summary>
        private readonly NHibernateFieldTruncator nHibernateFieldTruncator = new NHibernateFieldTruncator(typeof(LetterContact));

        private LetterContact(Guid id, [NotNull]string contactId)
        {
            if (contactId == null)
                throw new ArgumentNullException(nameof(contactId));

            this.id = id;
            ContactId = contactId;
        }

        private void SetProperties(string title, ContactCapability capability, bool enabled = true, bool inAddressBook = false)
        {
            SetTitle(title);
            Capability = capability;
            Enabled = enabled;
            InAddressBook = inAddressBook;
        }

        #region Equals

        public bool Equals(LetterContact other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Id is not compared, so two contacts with different Ids but the same ContactId,
            // Title, flags and Capability are equal.
            return Equals(other.ContactId, ContactId) &&
                   Equals(other.Title, Title) &&
                   (other.Enabled).Equals(Enabled) &&
                   Equals(other.Capability, Capability) &&
                   (other.InAddressBook).Equals(InAddressBook);
        }

        #endregion

        #region Properties

        private readonly Guid id;
        public Guid Id => id;

        public string ContactId { get; private set; }
        private string title;
        public string Title
        {
            get => title.GetStringSafely();
            private set => title = value;
        }

        public ContactCapability Capability { get; private set; }
        public bool Enabled { get; private set; }
        public bool InAddressBook { get; set; }
        #endregion

        #region Public

        public bool IsSuitable(string filter)
        {
            // True when the filter occurs in either the ContactId or the Title, ignoring case;
            // e.g. "123" matches ContactId "123-456".
            return ContactId.ContainsIgnoreCase(filter) ||
                Title.ContainsIgnoreCase(filter);
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Only an exact LetterContact matches; a subclass instance is never equal to a
            // LetterContact through this method.
            if (obj.GetType() != typeof(LetterContact))
                return false;
            return Equals((LetterContact)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same five members that Equals compares, multiplying by 397 at each
                // step and letting overflow wrap inside unchecked, so equal contacts hash alike.
                var hashCode = (ContactId != null ? ContactId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Title.GetHashCode();
                hashCode = (hashCode * 397) ^ Enabled.GetHashCode();
                hashCode = (hashCode * 397) ^ Capability.GetHashCode();
                hashCode = (hashCode * 397) ^ InAddressBook.GetHashCode();
                return hashCode;
            }
        }

        public override string ToString()
        {
            // E.g. ContactId "123-456" with Title "Branch" gives "123-456 (Branch)"; a null or
            // empty Title gives only the ContactId.
            if (string.IsNullOrEmpty(Title))
                return ContactId;
            return ContactId + " (" + Title + ")";
        }

        public void Update(LetterContact letterContact)
        {
            // Only a contact with the same ContactId is accepted; otherwise ArgumentException is
            // thrown before any field changes, and this contact's Id is kept in every case.
            if (letterContact.ContactId != ContactId)
            {
                throw new ArgumentException("Нельзя обновить контакт. Идентификаторы не совпадают.");
            }

            ContactId = letterContact.ContactId;
            SetTitle(letterContact.Title);
            Capability = letterContact.Capability;
            Enabled = letterContact.Enabled;
            InAddressBook = letterContact.InAddressBook;
        }

        public static bool operator ==(LetterContact left, LetterContact right)
        {
            // object.Equals handles null on either side and then calls the Equals(object)
            // override, so == compares values rather than references.
            return Equals(left, right);
        }

        public static bool operator !=(LetterContact left, LetterContact right)
        {
            return !Equals(left, right);
        }

        private void SetTitle(string titleNew)
        {
            // The new title is cut by the truncator's limit for the "title" field before it is
            // stored.
            Title = nHibernateFieldTruncator.GetString("title", titleNew);
        }
    }
}
