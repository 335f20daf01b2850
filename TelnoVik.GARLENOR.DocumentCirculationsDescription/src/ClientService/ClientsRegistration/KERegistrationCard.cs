/*
 * Carries the data of one registration card: organization identity and codes, a region and
 * inspection code, a limit on suborganizations, a list of service numbers, and the contact and
 * login details of one person. Everything is set in one constructor call and only read afterwards
 * through getters.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    public class KERegistrationCard
    {
        /// <summary>
        /// Stores all sixteen arguments unchanged; twelve are strings, with runs of five and six in
        /// a row, so two swapped arguments inside a run compile and go unnoticed until the data is
        /// read.
        /// </summary>
        public KERegistrationCard(Guid id, string organizationName, int organizationType, string inn, string kpp, string pfrRegistrationNumber, string inspectionCode, string regionCode, int maxNumberOfSuborganizations, int[] services, string innFL, string password, string email, string phone, string fio, string position)
        {
            this.id = id;
            this.organizationName = organizationName;
            this.organizationType = organizationType;
            this.inn = inn;
            this.kpp = kpp;
            this.pfrRegistrationNumber = pfrRegistrationNumber;
            this.inspectionCode = inspectionCode;
            this.regionCode = regionCode;
            this.maxNumberOfSuborganizations = maxNumberOfSuborganizations;
            this.services = services;
            this.innFL = innFL;
            this.password = password;
            this.email = email;
            this.phone = phone;
            this.fio = fio;
            this.position = position;
        }

        /// <summary>
        /// Private, so only this class or reflection can call it; every field then keeps its
        /// default: an empty Guid, null strings and array, and zero for both numbers.
        /// </summary>
        private KERegistrationCard()
        {
        }

        public Guid Id
        {
            get { return id; }
        }

        public string OrganizationName
        {
            get { return organizationName; }
        }

        public int OrganizationType
        {
            get { return organizationType; }
        }

        public string Inn
        {
            get { return inn; }
        }

        public string Kpp
        {
            get { return kpp; }
        }

        public string PFRRegistrationNumber
        {
            get { return pfrRegistrationNumber; }
        }

        public string InspectionCode
        {
            get { return inspectionCode; }
        }

        public string RegionCode
        {
            get { return regionCode; }
        }

        /// <summary>
        /// Zero and negative values are accepted; no bound is checked here.
        /// </summary>
        public int MaxNumberOfSuborganizations
        {
            get { return maxNumberOfSuborganizations; }
        }

        public int[] Services
        {
            get { return services; }
        }

        public string InnFL
        {
            get { return innFL; }
        }

        public string Password
        {
            get { return password; }
        }

        public string Email
        {
            get { return email; }
        }

        public string Phone
        {
            get { return phone; }
        }

        public string Fio
        {
            get { return fio; }
        }

        public string Position
        {
            get { return position; }
        }

        private Guid id;
        private string organizationName;
        private int 	organizationType;
        private string 	inn ;
        private string 	kpp;
        private string 	pfrRegistrationNumber;
        private string 	inspectionCode;
        private string 	regionCode;
        private int 	maxNumberOfSuborganizations;
        /// <summary>
        /// Holds the array the caller passed, not a copy; no range or uniqueness of the service
        /// numbers is checked here.
        /// </summary>
        private int[] 	services ;
        private string	innFL;
        private string 	password;
        private string 	email;
        private string 	phone;
        private string 	fio;
        private string 	position;
    }
}
