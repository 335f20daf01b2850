/*
 * Lists the organizations for a user id, along with the time the list was collected and the user's
 * old ids, all fixed at construction.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.OrganizationList
{
    public class OrganizationList
    {
        public OrganizationList(string userId, OrganizationDescription[] organizationDescriptions, DateTime collectingUTCDateTime, string[] oldUserIds)
        {
            this.userId = userId;
            // Both arrays are stored by reference without copying, and null or empty arrays are
            // kept as given.
            this.organizationDescriptions = organizationDescriptions;
            // Stored as passed; the UTC in the name is not enforced by any conversion.
            this.collectingUTCDateTime = collectingUTCDateTime;
            this.oldUserIds = oldUserIds;
        }

        public string UserId { get { return userId; } }
        public OrganizationDescription[] OrganizationDescriptions { get { return organizationDescriptions; } }
        public DateTime CollectingUTCDateTime { get { return collectingUTCDateTime; } }
        public string[] OldUserIds { get { return oldUserIds; } }

        private OrganizationList()
        {
        }

        private string userId;
        private OrganizationDescription[] organizationDescriptions;
        private DateTime collectingUTCDateTime;
        private string[] oldUserIds;
    }
}
