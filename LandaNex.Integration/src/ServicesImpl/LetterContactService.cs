/*
 * Implements the integration letter contact service on top of ILetterContactCore. It searches
 * locally or on the server for an account, looks contacts up by ContactId, saves a contact rebuilt
 * from a descriptor, and moves contacts into or out of the address book. Every public operation
 * runs inside IntergationInvoker.Invoke, and results leave as LetterContactDescriptor instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using KE.API.Contacts.Model;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl
{
    [ComVisible(false)]
    public class LetterContactService : ILetterContactService
    {
        public LetterContactService([NotNull] ILetterContactCore letterContactCore, IAccountCore accountCore)
        {
            this.letterContactCore = letterContactCore;
            this.accountCore = accountCore;
        }

        public ICollection<ILetterContactDescriptor> FindContactsByStringLocally(string searchCondition)
        {
            // Here the core's local results are cut to maxSearchResult (100), whereas the server
            // search passes that limit to the core.
            return IntergationInvoker.Invoke(() => FindContacts(searchCondition, condition => letterContactCore.FindContactsByStringLocally(condition).Take(maxSearchResult).ToList()));
        }

        public ICollection<ILetterContactDescriptor> FindContactsByStringOnServer(string accountID, string searchCondition)
        {
            return IntergationInvoker.Invoke(
                () =>
                    {
                        // The account is resolved inside the invoked lambda, so a failed lookup is
                        // raised through the same invocation as the search.
                        var account = accountCore.GetAccountById(accountID);
                        return FindContacts(searchCondition, condition => letterContactCore.FindContactsByStringOnServer(account, condition, maxSearchResult));
                    });
        }

        public ILetterContactDescriptor FindContactByIdLocally(string id)
        {
            return IntergationInvoker.Invoke(() => LetterContactDescriptor.Create(letterContactCore.FindByContactId(id)));
        }

        public void SaveContact(ILetterContactDescriptor descriptor)
        {
            IntergationInvoker.Invoke(
                () =>
                    {
                        // The cast throws InvalidCastException for any other descriptor type; it
                        // is needed to reach the internal Enabled and LetterCapability values.
                        var instance = (LetterContactDescriptor)descriptor;
                        // The descriptor's Id is not used; the saved contact always gets a new
                        // Guid from Guid.NewGuid.
                        var targetContact = new LetterContact(Guid.NewGuid(), instance.ContactId, instance.Title, (ContactCapability)instance.LetterCapability, instance.Enabled, instance.InAddressBook);
                        letterContactCore.SaveContact(targetContact);
                    });
        }

        public void MoveToAddressBook(string id)
        {
            IntergationInvoker.Invoke(
                () => ManageAddressBook(id, contact => letterContactCore.MoveToAddressBook(contact)));
        }

        public void MoveFromAddressBook(string id)
        {
            IntergationInvoker.Invoke(
                () => ManageAddressBook(id, contact => letterContactCore.MoveFromAddressBook(contact)));
        }

        public string ServiceName { get { return "LetterContactService"; } }

        /// <summary>
        /// Both address-book moves share this lookup by ContactId and differ only in the core
        /// method they pass as the action.
        /// </summary>
        private void ManageAddressBook(string id, Action<LetterContact> addressBookManageAction)
        {
            var contact = letterContactCore.GetByContactId(id);
            addressBookManageAction(contact);
        }

        private static ICollection<ILetterContactDescriptor> FindContacts(string searchCondition, Func<string, ICollection<LetterContact>> searchFunc)
        {
            // LetterContactDescriptor.Create is applied to each result as a method group, and
            // ToList materializes the list returned to the caller.
            return searchFunc(searchCondition).Select(LetterContactDescriptor.Create).ToList();
        }

        private readonly IAccountCore accountCore;
        private readonly ILetterContactCore letterContactCore;
        private const int maxSearchResult = 100;
    }
}
