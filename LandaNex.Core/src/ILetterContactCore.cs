/*
 * Finds, saves and moves letter contacts. Searches run either locally by string or on the server
 * for an account with a maximum result count.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface ILetterContactCore
    {
        List<LetterContact> FindContactsByStringLocally(string searchCondition);
        List<LetterContact> FindContactsByStringOnServer(IAccount account, string searchCondition, int maxSearchResult);
        void SaveContact(LetterContact contact);
        /// <summary>
        /// FindByContactId may return null while GetByContactId is annotated non-null, so use Get
        /// only where the contact must exist.
        /// </summary>
        [CanBeNull] LetterContact FindByContactId(string contactId);
        [NotNull] LetterContact GetByContactId(string contactId);
        void MoveToAddressBook(LetterContact letterContact);
        void MoveFromAddressBook(LetterContact letterContact);
    }
}
