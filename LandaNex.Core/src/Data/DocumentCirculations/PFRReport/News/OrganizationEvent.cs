/*
 * Carries one organization's answer in an events selection: its id, a success flag, an error text
 * and the circulation events found. Equality compares all four, passing the event arrays to
 * EnumerableEqualityComparer.AreEqual. The hash mixes the scalar fields with the array's length.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class OrganizationEvent : IEquatable<OrganizationEvent>
    {
        public Guid OrganizationId { get; set; }

        public bool Success { get; set; }

        public string ErrorDescription { get; set; }

        public DCEvent[] DCEvents { get; set; }

        public bool Equals(OrganizationEvent organizationEvent)
        {
            if (organizationEvent == null)
                return false;
            if (!Equals(OrganizationId, organizationEvent.OrganizationId))
                return false;
            if (!Equals(Success, organizationEvent.Success))
                return false;
            // Uses object.Equals, so two null error texts count as equal.
            if (!Equals(ErrorDescription, organizationEvent.ErrorDescription))
                return false;
            if (!EnumerableEqualityComparer.AreEqual(DCEvents, organizationEvent.DCEvents))
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as OrganizationEvent);
        }

        public override int GetHashCode()
        {
            var result = OrganizationId.GetHashCode();
            result = 29 * result + Success.GetHashCode();
            result = 29 * result + (ErrorDescription != null ? ErrorDescription.GetHashCode() : 0);
            // Only the length of DCEvents enters the hash, or 0 when null, so answers that differ
            // only in event content collide.
            result = 29 * result + (DCEvents != null ? DCEvents.Length : 0);
            return result;
        }
    }
}
