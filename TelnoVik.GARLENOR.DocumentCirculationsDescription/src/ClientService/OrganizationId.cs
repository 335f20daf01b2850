/*
 * Identifies an organization by a Guid together with INN and KPP strings. All three are set once
 * by the public constructor and can only be read afterwards.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService
{
    public class OrganizationId
    {
        public OrganizationId(Guid id, string inn, string kpp)
        {
            this.id = id;
            this.inn = inn;
            this.kpp = kpp;
        }

        /// <summary>
        /// Leaves id as Guid.Empty and both strings null, so an instance can be made through
        /// non-public access before its fields are set.
        /// </summary>
        private OrganizationId() {}

        #region Свойства

        public Guid Id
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

        #endregion

        #region Поля

        private Guid id;
        private string inn;
        private string kpp;

        #endregion
    }
}
