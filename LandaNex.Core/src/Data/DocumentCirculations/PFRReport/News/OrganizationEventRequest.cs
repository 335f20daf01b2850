/*
 * Names one organization and the UTC moment from which its events are wanted, with value equality
 * over both fields.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class OrganizationEventRequest : IEquatable<OrganizationEventRequest>
    {
        public Guid OrganizationId { get; set; }

        public DateTime FromUTCDateTime { get; set; }

        public bool Equals(OrganizationEventRequest organizationEventRequest)
        {
            if (organizationEventRequest == null)
                return false;
            return Equals(OrganizationId, organizationEventRequest.OrganizationId) && Equals(FromUTCDateTime, organizationEventRequest.FromUTCDateTime);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as OrganizationEventRequest);
        }

        public override int GetHashCode()
        {
            // Adds the id hash to 29 times the time hash. In the default unchecked context the
            // product and the sum wrap instead of throwing.
            return OrganizationId.GetHashCode() + 29 * FromUTCDateTime.GetHashCode();
        }
    }
}
