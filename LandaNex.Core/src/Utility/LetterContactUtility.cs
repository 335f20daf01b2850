/*
 * Reads and writes letter contacts through ILetterContactManager, opening a fresh session
 * container for every call so that no session outlives a method. Writes and GetOrCreateContactFor
 * use the committed container, while plain lookups use GetSessionContainer.
 * FindContactsByStringLocally builds on GetAll: it loads every contact and filters them in memory
 * instead of querying the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.Contacts.Model;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class LetterContactUtility : ILetterContactUtility
    {
        /// <summary>
        /// The parameterless constructor takes the factory from the KEContainer.Instance service
        /// container, while the other lets a caller supply one directly.
        /// </summary>
        public LetterContactUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        public LetterContactUtility(ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        public void SaveOrUpdateContact(LetterContact contact)
        {
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<ILetterContactManager>().SaveOrUpdate(contact);
            }
        }

        public LetterContact GetOrCreateContactFor(PFRInspection inspection)
        {
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                // The contact is keyed by the inspection's SubjectId and titled from it, with the
                // MNSInspection capability.
                return sessionContainer.Get<ILetterContactManager>().GetOrCreateContact(inspection.SubjectId, inspection.Title, ContactCapability.MNSInspection);
            }
        }

        public LetterContact FindByContactId(string contactId)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionContainer())
            {
                return sessionContainer.Get<ILetterContactManager>().FindByContactId(contactId);
            }
        }

        public void SetAddressBookFlag(IEnumerable<LetterContact> letterContacts, bool inAddressBook)
        {
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                sessionContainer.Get<ILetterContactManager>().SetAddressBookFlag(letterContacts, inAddressBook);
            }
        }

        public List<LetterContact> GetAll()
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionContainer())
            {
                return sessionContainer.Get<ILetterContactManager>().GetAll();
            }
        }

        public List<LetterContact> FindContactsByStringLocally(string searchCondition)
        {
            // A null condition throws, while an empty or blank one reaches IsSuitable as an empty
            // string after trimming.
            if(searchCondition == null)
                throw new ArgumentNullException("searchCondition");
            // Trim runs once per contact inside the lambda, and GetAll fetches every contact
            // before filtering, so cost grows with the full contact count.
            return GetAll().Where(contact => contact.IsSuitable(searchCondition.Trim())).ToList();
        }

        private readonly ISessionContainerFactory sessionFactory;
    }
}
