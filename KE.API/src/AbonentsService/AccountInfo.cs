/*
 * Holds a snapshot of an account built from already adapted transport data. The user's abonent,
 * user and main-organization ids are parsed into Guids, and the organization and
 * organization-statistics arrays are kept exactly as passed.
 */
using System;

namespace KE.API.AbonentsService
{
    public class AccountInfo
    {
        public AccountInfo(Users.UserInfo userInfo,
                           Organizatons.OrganizationInfo[] organizationInformations,
                           OrganizationStatInfo.OrganizationStatInfo[] organizationStatInformations)
        {
            if (userInfo == null)
                throw new ArgumentNullException("userInfo");
            if (organizationInformations == null)
                throw new ArgumentNullException("organizationInformations");
            if (organizationStatInformations == null)
                throw new ArgumentNullException("organizationStatInformations");

            // new Guid(string) throws FormatException when an id is not valid Guid text, and a
            // null AbonentId or MainOrganizationId on userInfo throws NullReferenceException, so
            // malformed user data stops construction.
            AbonentId = new Guid(userInfo.AbonentId.Id);
            UserId = new Guid(userInfo.Id);
            MainOrgId = new Guid(userInfo.MainOrganizationId.Id);
            // The arrays are stored by reference, so later changes the caller makes to them show
            // through these properties.
            OrganizationInformations = organizationInformations;
            OrganizationStatInformations = organizationStatInformations;
        }

        public Guid AbonentId { get; }
        public Guid UserId { get; }
        public Guid MainOrgId { get; }
        public Organizatons.OrganizationInfo[] OrganizationInformations { get; }
        public OrganizationStatInfo.OrganizationStatInfo[] OrganizationStatInformations { get; }
    }
}
