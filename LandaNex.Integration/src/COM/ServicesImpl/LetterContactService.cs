/*
 * Exposes the letter contact operations to COM clients by passing each call to an
 * Integration.Services.ILetterContactService and converting between that service's descriptors and
 * the COM descriptor types. Search results come back as a CollectionWrapper of COM descriptors,
 * and single lookups are converted one to one. SaveContact works in the other direction: it
 * rebuilds a core LetterContact from a COM descriptor and hands an Integration descriptor down.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("89554D7B-3526-4a92-BE33-2954E4C215DE")]
    public class LetterContactService : ILetterContactService
    {
        public string ServiceName { get { return sourceService.ServiceName; } }

        public ICollectionWrapper FindContactsByStringLocally(string searchCondition)
        {
            // The search is passed as a lambda so that CreateContactCollection both runs it and
            // converts the results; the server search below is handled the same way.
            return CreateContactCollection(() => sourceService.FindContactsByStringLocally(searchCondition));
        }

        public ICollectionWrapper FindContactsByStringOnServer(string accountID, string searchCondition)
        {
            return CreateContactCollection(() => sourceService.FindContactsByStringOnServer(accountID, searchCondition));
        }

        public ILetterContactDescriptor FindContactByIdLocally(string id)
        {
            return DescriptorsImpl.LetterContactDescriptor.Create(sourceService.FindContactByIdLocally(id));
        }

        public void SaveContact(ILetterContactDescriptor descriptor)
        {
            // The cast means any ILetterContactDescriptor of another concrete type throws
            // InvalidCastException here.
            var instance = (DescriptorsImpl.LetterContactDescriptor)descriptor;
            // The Guid constructor needs instance.Id in a form it can parse; otherwise it throws
            // FormatException before anything is saved.
            var targetContact = new LetterContact(new System.Guid(instance.Id), instance.ContactId, instance.Title, (KE.API.Contacts.Model.ContactCapability)instance.LetterCapability, instance.Enabled, instance.InAddressBook);
            // The rebuilt contact is wrapped in an Integration-layer descriptor, which is the type
            // the source service's SaveContact takes.
            sourceService.SaveContact(Integration.DescriptorsImpl.LetterContactDescriptor.Create(targetContact));
        }

        public void MoveToAddressBook(string id)
        {
            sourceService.MoveToAddressBook(id);
        }

        public void MoveFromAddressBook(string id)
        {
            sourceService.MoveFromAddressBook(id);
        }

        internal static ILetterContactService Create([NotNull] Integration.Services.IService sourceService)
        {
            // The cast throws InvalidCastException if the given service does not implement
            // Integration.Services.ILetterContactService.
            return new LetterContactService((Integration.Services.ILetterContactService)sourceService);
        }

        private LetterContactService([NotNull] Integration.Services.ILetterContactService sourceService)
        {
            this.sourceService = sourceService;
        }

        private static ICollectionWrapper CreateContactCollection(System.Func<ICollection<Integration.Descriptors.ILetterContactDescriptor>> sourceContacts)
        {
            // The source query runs once, here, and ToList materializes the converted descriptors,
            // so the wrapper holds a snapshot rather than a live query.
            return new CollectionWrapper(sourceContacts().Select(contact => DescriptorsImpl.LetterContactDescriptor.Create(contact)).ToList());
        }

        /// <summary>
        /// Every COM call is forwarded to this service; the private constructor sets it once.
        /// </summary>
        private readonly Integration.Services.ILetterContactService sourceService;
    }
}
