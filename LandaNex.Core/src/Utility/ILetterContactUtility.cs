/*
 * Declares storage and lookup of letter contacts. It covers saving, fetching all, finding by
 * contact id or by a local text search, getting or creating one for a PFR inspection, and setting
 * the address-book flag on many contacts at once.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface ILetterContactUtility
	{
        void SaveOrUpdateContact(LetterContact contact);
        LetterContact GetOrCreateContactFor(PFRInspection inspection);

        LetterContact FindByContactId(string contactId);

        void SetAddressBookFlag(IEnumerable<LetterContact> letterContacts, bool inAddressBook);

        List<LetterContact> GetAll();

        /// <summary>
        /// The search string is marked not-null.
        /// </summary>
        List<LetterContact> FindContactsByStringLocally([NotNull] string searchCondition);
	}
}
