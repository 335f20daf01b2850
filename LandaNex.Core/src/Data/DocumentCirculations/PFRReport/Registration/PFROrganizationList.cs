/*
 * The XML root that wraps the organization array, with equality taken from
 * EnumerableEqualityComparer over the two arrays.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    [XmlRoot("OrganizationList")]
    public class PFROrganizationList : IEquatable<PFROrganizationList>
    {
        public bool Equals(PFROrganizationList pfrOrganizationList)
        {
            if (pfrOrganizationList == null)
            {
                return false;
            }
            return EnumerableEqualityComparer.AreEqual(organizationsField, pfrOrganizationList.organizationsField);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj as PFROrganizationList);
        }

        public override int GetHashCode()
        {
            // A null array hashes to 0. Otherwise the count is the hash, so a list of three
            // organizations hashes to 3.
            if (organizationsField == null)
            {
                return 0;
            }
            // Hash on the number of organizations, which equal lists always share.
            return organizationsField.Length;
        }

        /// <summary>
        /// Starts empty, so a new list serializes with an empty Organizations element and hashes to
        /// 0, the same as a null one.
        /// </summary>
        private Organization[] organizationsField = new Organization[0];

        [XmlArray("Organizations")]
        public Organization[] Organizations
        {
            get { return organizationsField; }
            set { organizationsField = value; }
        }
    }
}
