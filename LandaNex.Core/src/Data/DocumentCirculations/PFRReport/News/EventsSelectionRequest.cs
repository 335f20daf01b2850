/*
 * Builds the request that asks for each organization's events since a given moment, and names the
 * serializer that turns it into a document. Create walks the organizations and skips those that
 * still need registration. Each remaining organization gets the same starting time, and the
 * resulting array is wrapped in the request. Equality and hashing look only at that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class EventsSelectionRequest : IEquatable<EventsSelectionRequest>
    {
        /// <summary>
        /// Every element of orgs must be a PFROrganization, because the foreach casts each one and
        /// any other implementation throws InvalidCastException. An empty list, or a list where
        /// every organization needs registration, gives an empty array, not null. For example,
        /// three organizations with one needing registration give two entries that share
        /// lastPackageDateTime.
        /// </summary>
        public static EventsSelectionRequest Create(
            DateTime lastPackageDateTime,
            IList<IPFROrganization> orgs)
        {
            var organizationEventRequests = new List<OrganizationEventRequest>();

            foreach (PFROrganization pfrOrgItem in orgs)
            {
                if (pfrOrgItem.NeedsRegistration) continue;

                var organizationEventRequest = new OrganizationEventRequest
                    {
                        OrganizationId = pfrOrgItem.GetOrganizationId(),
                        FromUTCDateTime = lastPackageDateTime
                    };

                organizationEventRequests.Add(organizationEventRequest);
            }

            return new EventsSelectionRequest(organizationEventRequests.ToArray());
        }

        private EventsSelectionRequest([NotNull] OrganizationEventRequest[] organizationEventRequests)
        {
            this.organizationEventRequests = organizationEventRequests;
        }

        /// <summary>
        /// Leaves the array null; Equals and GetHashCode both handle that case.
        /// </summary>
        public EventsSelectionRequest()
        {
        }

        public OrganizationEventRequest[] OrganizationEventRequests
        {
            get => organizationEventRequests;
            set => organizationEventRequests = value;
        }

        public bool Equals(EventsSelectionRequest eventsSelectionRequest)
        {
            if (eventsSelectionRequest == null)
                return false;
            return EnumerableEqualityComparer.AreEqual(organizationEventRequests, eventsSelectionRequest.organizationEventRequests);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as EventsSelectionRequest);
        }

        /// <summary>
        /// Returns only the array length, or 0 when null, so requests of the same size share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (organizationEventRequests == null) return 0;

            return organizationEventRequests.Length;
        }

        private OrganizationEventRequest[] organizationEventRequests;
    }

    public class EventsSelectionRequestSerializer : PfrReportDocumentSerializer<EventsSelectionRequest>
    {
        /// <summary>
        /// Passes a name and a schema file name to the base serializer; log may be omitted.
        /// </summary>
        public EventsSelectionRequestSerializer(ILog log = null)
            : base("organizationEventRequests", "EventsSelectionRequest.xsd", log)
        {
        }
    }
}
