/*
 * Service-side contact operations, not exposed to COM: local and server searches that return typed
 * collections, lookup by id that may return null, saving a contact, and moving a contact into or
 * out of the address book.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterContactService : IService
    {
        [NotNull]
        ICollection<ILetterContactDescriptor> FindContactsByStringLocally([NotNull] string searchCondition);

        [NotNull]
        ICollection<ILetterContactDescriptor> FindContactsByStringOnServer([NotNull] string accountID, [NotNull] string searchCondition);

        [CanBeNull]
        ILetterContactDescriptor FindContactByIdLocally([NotNull] string id);

        void SaveContact([NotNull] ILetterContactDescriptor descriptor);

        void MoveToAddressBook([NotNull] string id);

        void MoveFromAddressBook([NotNull] string id);
    }
}
