/*
 * Describes one organization by identifier, INN, KPP, name and contact text, together with its
 * earlier identifiers; all values are set once in the constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.OrganizationList
{
    public class OrganizationDescription
    {
        public OrganizationDescription(string id, string inn, string kpp, string name, string contactInfo, string[] oldIds)
        {
            this.id = id;
            this.inn = inn;
            this.kpp = kpp;
            this.name = name;
            this.contactInfo = contactInfo;
            // Keeps the caller's array itself, so later changes to it show through OldIds; null
            // and empty arrays are both stored as given.
            this.oldIds = oldIds;
        }

        /// <summary>
        /// Private, so only this class or reflection can call it; every field is then null.
        /// </summary>
        private OrganizationDescription()
        {
        }

        public string Id
        {
            get { return id; }
        }

        public string INN
        {
            get { return inn; }
        }

        public string KPP
        {
            get { return kpp; }
        }

        public string Name
        {
            get { return name; }
        }

        public string ContactInfo
        {
            get { return contactInfo; }
        }

        public string[] OldIds
        {
            get { return oldIds; }
        }

        private string id;
        private string inn;
        private string kpp;
        private string name;
        private string contactInfo;
        private string[] oldIds;
    }
}
