/*
 * Bundles a user identifier with the organization descriptions collected for that user and the
 * time of collection, all set once and only read afterwards.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList
{
    public class OrganizationsList
    {
        public OrganizationsList(string userId, OrganizationDescription[] organizationDescriptions, DateTime collectingUTCDateTime)
        {
            this.userId = userId;
            // Stores the caller's array reference, so its contents can still change through the
            // caller; null is accepted.
            this.organizationDescriptions = organizationDescriptions;
            this.collectingUTCDateTime = collectingUTCDateTime;
        }

        private OrganizationsList()
        {
        }

        public string UserId
        {
            get { return userId; }
        }

        public OrganizationDescription[] OrganizationDescriptions
        {
            get { return organizationDescriptions; }
        }

        public DateTime CollectingUTCDateTime
        {
            get { return collectingUTCDateTime; }
        }

        private string userId;
        private OrganizationDescription[] organizationDescriptions;
        private DateTime collectingUTCDateTime;
    }
}
