/*
 * Immutable description of one organization (id, INN, KPP, name and contact information), set once
 * through the public constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList
{
    public class OrganizationDescription
    {
        public OrganizationDescription(string id, string inn, string kpp, string name, string contactInfo)
        {
            this.id = id;
            this.inn = inn;
            this.kpp = kpp;
            this.name = name;
            this.contactInfo = contactInfo;
        }

        /// <summary>
        /// Leaves all fields null. With no setters, only code that writes private fields directly
        /// can fill such an instance.
        /// </summary>
        private OrganizationDescription() { }

        public string Id { get { return id; } }
        public string INN { get { return inn; } }
        public string KPP { get { return kpp; } }
        public string Name { get { return name; } }
        public string ContactInfo { get { return contactInfo; } }

        private string id;
        private string inn;
        private string kpp;
        private string name;
        private string contactInfo;
    }
}
