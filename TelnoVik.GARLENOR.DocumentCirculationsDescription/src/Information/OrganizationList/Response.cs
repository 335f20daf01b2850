/*
 * Response wrapping one OrganizationList, marked Deserializable, set by the public constructor and
 * read through a getter. The private parameterless constructor leaves it null for reflective
 * creation.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.OrganizationList
{
    [Deserializable]
    public class Response
    {
        public Response(OrganizationList organizationList)
        {
            this.organizationList = organizationList;
        }

        private Response() {}

        #region Свойства

        public OrganizationList OrganizationList
        {
            get { return organizationList; }
        }

        #endregion

        #region Поля

        private OrganizationList organizationList;

        #endregion
    }
}
