/*
 * Declares lookup and persistence of letter contacts. A contact can be saved directly, found by
 * contact id, or got-or-created from a ControllingUnitDTO or from a subject id, title and
 * capability. A batch call sets the address-book flag.
 */
using System.Collections.Generic;

using KE.API.Contacts.Model;

using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ILetterContactManager
    {
        LetterContact SaveOrUpdate(LetterContact contact);
        LetterContact GetOrCreateContact(ControllingUnitDTO cu);
        LetterContact GetOrCreateContact(string subjectId, string title, ContactCapability capability);
        LetterContact FindByContactId(string contactId);
        void SetAddressBookFlag(IEnumerable<LetterContact> letterContacts, bool inAddressBook);
        List<LetterContact> GetAll();
    }
}
