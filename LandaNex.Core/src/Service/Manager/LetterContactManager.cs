/*
 * Stores and looks up letter contacts by their contact id. Incoming data is merged into an
 * existing record rather than added as a second one. SaveOrUpdate, both GetOrCreateContact
 * overloads and SetAddressBookFlag all go through FindByContactId. That method matches on
 * ContactId, and for GUID-shaped ids on the primary key as well. A lookup expects at most one
 * match and reports more than one with a message naming the type and the id.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// Вспомогательный класс для операций над LetterContact
    /// </summary>
    public class LetterContactManager : ILetterContactManager
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService          hibernateService;
        private readonly IQueryManager                                                    queryManager;

        public LetterContactManager(TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService hibernateService, IQueryManager queryManager)
        {
            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact SaveOrUpdate(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact contact)
        {
            // The lookup also matches the Id column when ContactId parses as a GUID. A record
            // whose Id equals that GUID therefore counts as existing too.
            var letterContact = FindByContactId(contact.ContactId);
            if (letterContact == null)
            {
                // With no match, the passed object itself is saved and returned.
                letterContact = contact;
            }
            else
            {
                // With a match, the stored entity takes the incoming values through Update, and it
                // is that stored entity that is saved and returned.
                letterContact.Update(contact);
            }
            hibernateService.Save(letterContact);

            return letterContact;
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact GetOrCreateContact(Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs.ControllingUnitDTO cu)
        {
            // The unit's Code is looked up first. A new contact is built from the DTO only when
            // none exists, and SaveOrUpdate repeats the lookup before saving.
            return FindByContactId(cu.Code) ?? SaveOrUpdate(new TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact(cu));
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact GetOrCreateContact(string subjectId, string title, KE.API.Contacts.Model.ContactCapability capability)
        {
            // Same pattern, with subjectId as the lookup key. The title and capability are used
            // only when a new contact has to be created.
            return FindByContactId(subjectId) ?? SaveOrUpdate(new TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact(subjectId, title, capability));
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact FindByContactId(string contactId)
        {
            var query = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SelectObjectListQuery(typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact))
                {
                    WhereExpression = TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression.FieldExpression(new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact), "ContactId"), TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SqlOperator.Equal, contactId)
                };
            // For a GUID-shaped id the filter becomes ContactId = id OR Id = the normalized GUID.
            // For example, {6F9619FF-8B86-D011-B42D-00C04FC964FF} becomes
            // 6f9619ff-8b86-d011-b42d-00c04fc964ff before it is compared.
            if(TelnoVik.GARLENOR.LandaNex.Tools.Extensions.GuidExtensions.IsGuid(contactId))
            {
                TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression idExpression = TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression.FieldExpression(new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact), "Id"), TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SqlOperator.Equal, new System.Guid(contactId).ToString());
                query.WhereExpression = TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression.LogicExpression(TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.LogicOperator.Or, new[] { query.WhereExpression, idExpression });
            }

            // Used only when the query returns more than one row; it embeds the type name and the
            // searched id.
            string errorMessage = "Субъектов типа \"" + typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact).Name + "\" c subjectId = \"" + contactId + "\" в базе больше одного";
            return queryManager.SingleOrDefault<TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact>(query, errorMessage);
        }

        public System.Collections.Generic.List<TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact> GetAll()
        {
            // Selects every LetterContact with no filter.
            var query = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SelectFieldsQuery(new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.FromClause(typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact)), typeof(TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact));
            return hibernateService.ExecuteQuery<TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact>(query);
        }

        public void SetAddressBookFlag(System.Collections.Generic.IEnumerable<TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.LetterContact> letterContacts, bool inAddressBook)
        {
            foreach(var contact in letterContacts)
            {
                contact.InAddressBook = inAddressBook;
                // Goes through SaveOrUpdate, so a stored contact with the same ContactId receives
                // the changed flag through Update.
                SaveOrUpdate(contact);
            }
        }
    }
}
