/*
 * Wraps the per-organization answers returned for an events selection, with value equality over
 * that array and a serializer for its document form.
 */
using System;
using System.Xml.Serialization;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class SelectedEvents : IEquatable<SelectedEvents>
    {
        public OrganizationEvent[] OrganizationEvents
        {
            get => organizationEventsField;
            set => organizationEventsField = value;
        }

        public bool Equals(SelectedEvents selectedEvents)
        {
            if (selectedEvents == null)
                return false;
            return EnumerableEqualityComparer.AreEqual(organizationEventsField, selectedEvents.organizationEventsField);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as SelectedEvents);
        }

        /// <summary>
        /// Returns only the array length, or 0 for null, so two answers with the same number of
        /// organizations share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (organizationEventsField == null) return 0;

            return organizationEventsField.Length;
        }

        private OrganizationEvent[] organizationEventsField;
    }

    public class SelectedEventsSerializer : PfrReportDocumentSerializer<SelectedEvents>
    {
        /// <summary>
        /// Gives the base serializer a name and a schema file name; log is optional.
        /// </summary>
        public SelectedEventsSerializer(ILog log = null)
            : base("selectedEvents", "SelectedEvents.xsd", log)
        {
        }
    }
}
