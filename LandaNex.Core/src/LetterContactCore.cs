/*
 * Looks up, saves and flags letter contacts: local search, id lookup, saving and address-book
 * moves all go through the contact utility, while server search builds an API client for the given
 * account and turns the controlling units it finds into LetterContact objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.Extensions;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class LetterContactCore : ILetterContactCore
    {
        public LetterContactCore([NotNull] ILetterContactUtility letterContactUtility, [NotNull] IKELiteApiClientFactory landaNexApiClientFactory)
        {
            this.letterContactUtility = letterContactUtility ?? throw new ArgumentNullException(nameof(letterContactUtility));
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
        }

        public List<LetterContact> FindContactsByStringLocally(string searchCondition)
        {
            var letterContacts = letterContactUtility.FindContactsByStringLocally(searchCondition);
            return letterContacts;
        }

        /// <summary>
        /// The search text is trimmed before the call, so a null searchCondition throws
        /// NullReferenceException. All results are read into an array first, and the whole search
        /// fails if there are more than maxSearchResult of them: with a limit of 50, 51 units throw
        /// ApplicationException while exactly 50 are returned; a limit of 0 throws on any hit.
        /// </summary>
        public List<LetterContact> FindContactsByStringOnServer(IAccount account, string searchCondition, int maxSearchResult)
        {
            var controllingUnitDtos = landaNexApiClientFactory.CreateFor(account).V1.ControllingUnitsClient.Find(searchCondition.Trim(), false).ToArray();
            if(controllingUnitDtos.Length > maxSearchResult)
                throw new ApplicationException(tooManyContactsMessage);
            return controllingUnitDtos.Select(cu => new LetterContact(cu)).ToList();
        }

        public void SaveContact(LetterContact contact)
        {
            letterContactUtility.SaveOrUpdateContact(contact);
        }

        /// <summary>
        /// Strict form of FindByContactId: a null lookup result becomes an ApplicationException
        /// whose message includes the requested id.
        /// </summary>
        public LetterContact GetByContactId(string contactId)
        {
            var letterContact = FindByContactId(contactId);
            if(letterContact == null)
                throw new ApplicationException("Не удается найти контакт с идентификатором \"" + contactId + "\"");
            return letterContact;
        }

        public LetterContact FindByContactId(string contactId)
        {
            return letterContactUtility.FindByContactId(contactId);
        }

        /// <summary>
        /// Wraps the single contact in an array for the utility's batch flag setter;
        /// MoveFromAddressBook does the same with false.
        /// </summary>
        public void MoveToAddressBook(LetterContact letterContact)
        {
            letterContactUtility.SetAddressBookFlag(new[] {letterContact}, true);
        }

        public void MoveFromAddressBook(LetterContact letterContact)
        {
            letterContactUtility.SetAddressBookFlag(new[] {letterContact}, false);
        }

        private readonly ILetterContactUtility letterContactUtility;
        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private const string tooManyContactsMessage = "Найдено слишком много получателей, удовлетворяющих условиям поиска. Задайте более точные условия.";
    }
}
