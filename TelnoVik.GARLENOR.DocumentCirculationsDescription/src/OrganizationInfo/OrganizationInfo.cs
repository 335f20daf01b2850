/*
 * Immutable snapshot of an organization: type, id, name, contact information, representatives and
 * collection time. ToString builds a one-line description and gets the representatives part from
 * GetRepresentativesInfo, which joins each representative's own text.
 */
using System;
using System.Collections;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo
{
    public class OrganizationInfo
    {
        public OrganizationInfo(string type, string id, string name, string contactInfo, OrganizationRepresentative[] representatives, DateTime collectingUTCDateTime)
        {
            this.type = type;
            this.id = id;
            this.name = name;
            this.contactInfo = contactInfo;
            this.representatives = representatives;
            this.collectingUTCDateTime = collectingUTCDateTime;
        }

        public string Type { get { return type; } }
        public string Id { get { return id; } }
        public string Name { get { return name; } }
        public string ContactInfo { get { return contactInfo; } }
        public OrganizationRepresentative[] Representatives { get { return representatives; } }
        public DateTime CollectingUtcDateTime { get { return collectingUTCDateTime; } }


        /// <summary>
        /// Leaves every field at its default. With no setters, only code that writes private fields
        /// directly can fill such an instance.
        /// </summary>
        private OrganizationInfo()
        { }

        public override string ToString()
        {
            // The "s" format writes the collection time in sortable date-T-time form with no
            // offset.
            return String.Format("type='{0}', id='{1}', name='{2}', contactInfo='{3}', {4}, collectingUTCDateTime='{5}'",
                type, id, name, contactInfo, GetRepresentativesInfo(), collectingUTCDateTime.ToString("s"));
        }

        private string GetRepresentativesInfo()
        {
            ArrayList representativesDescriptions = new ArrayList();
            // An empty array gives an empty string here, and a null array makes the foreach throw.
            foreach (OrganizationRepresentative organizationRepresentative in representatives)
            {
                representativesDescriptions.Add(organizationRepresentative.ToString());
            }
            // For two representatives whose text is A and B, the result is "A, B". The list is
            // copied to string[] because String.Join takes an array.
            return String.Join(", ", (string[])representativesDescriptions.ToArray(typeof(string)));
        }

        private string type;
        private string id;
        private string name;
        private string contactInfo;
        private OrganizationRepresentative[] representatives;

        /// <summary>
        /// Names ObjectXmlSerializer_DateTime_SFormat as the serializer for this field.
        /// </summary>
        [Serializer(typeof(ObjectXmlSerializer_DateTime_SFormat))]
        private DateTime collectingUTCDateTime;
    }
}
