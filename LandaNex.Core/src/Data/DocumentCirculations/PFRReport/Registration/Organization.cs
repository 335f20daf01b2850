/*
 * Describes one organization for the registration list: its identity, its name, whether and why it
 * needs registration, and optional agreement data. CreateFrom builds it from an IPFROrganization
 * and attaches a DataFromAgreement only when that source carries a chief certificate, so readers
 * must expect DataFromAgreement to be null, as ChiefCertificateSerialNumber does. Clone and Equals
 * both descend into DataFromAgreement, so copies do not share its certificate bytes, and equality
 * covers the agreement contents rather than the object reference. Instances are gathered into
 * PFROrganizationList and passed to RegistrationRequestFactory to build requests.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class Organization : ICloneable, IEquatable<Organization>, IInnKppProvider
    {
        public object Clone()
        {
            // After MemberwiseClone, clone.DataFromAgreement still points at this instance's
            // object. The check and assignment below replace it with an independent copy, and a
            // null stays null.
            var clone = (Organization)MemberwiseClone();
            if (clone.DataFromAgreement != null)
            {
                clone.DataFromAgreement = (DataFromAgreement)DataFromAgreement.Clone();
            }
            return clone;
        }

        [NotNull]
        public static Organization CreateFrom([NotNull] IPFROrganization organization)
        {
            // A null source fails here instead of later, when its properties are read.
            if (organization == null)
                throw new ArgumentNullException("organization");
            var result = new Organization
                {
                    OrganizationId = organization.OrganizationId,
                    Inn = organization.Inn,
                    Kpp = organization.Kpp,
                    OrganizationName = organization.Title,
                    NeedsRegistration = organization.NeedsRegistration,
                    whyNeedsRegistrationField = organization.WhyNeedsRegistration,
                };
            // Without a chief certificate no agreement data is attached, and DataFromAgreement
            // stays null.
            if (organization.ChiefCertificate != null)
            {
                result.DataFromAgreement = new DataFromAgreement
                    {
                        RegNumbers = organization.RegNumbers,
                        UpfrCode = organization.UpfrCode,
                        ChiefCertificate = organization.ChiefCertificate.Content,
                        AgreementDate = organization.AgreementDateTime,
                        AgreementNumber = organization.AgreementNumber,
                    };
            }
            return result;
        }

        /// <summary>
        /// Not written to XML. It is computed on each read by parsing the stored certificate bytes,
        /// and it is null when there is no agreement data.
        /// </summary>
        [XmlIgnore]
        [CanBeNull]
        public string ChiefCertificateSerialNumber
        {
            get
            {
                if (dataFromAgreementField == null)
                    return null;
                return GetCertificateSerialNumber(dataFromAgreementField.ChiefCertificate);
            }
        }

        private static string GetCertificateSerialNumber(byte[] certificateContent)
        {
            // Builds a new Certificate from the bytes on every call; nothing is cached.
            var certificate = new Certificate(certificateContent);
            return certificate.SerialNumber;
        }

        public bool Equals(Organization organization)
        {
            if (organization == null)
            {
                return false;
            }

            if (!Equals(organizationIdField, organization.organizationIdField))
            {
                return false;
            }
            if (!Equals(innField, organization.innField))
            {
                return false;
            }
            if (!Equals(kppField, organization.kppField))
            {
                return false;
            }
            if (!Equals(organizationNameField, organization.organizationNameField))
            {
                return false;
            }
            // Static object.Equals treats two nulls as equal and one null as unequal, and
            // otherwise calls the DataFromAgreement override, so agreement data is compared by
            // content.
            if (!Equals(dataFromAgreementField, organization.dataFromAgreementField))
            {
                return false;
            }
            if (!Equals(needsRegistrationField, organization.needsRegistrationField))
            {
                return false;
            }
            if (!Equals(whyNeedsRegistrationField, organization.whyNeedsRegistrationField))
            {
                return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj as Organization);
        }

        public override int GetHashCode()
        {
            unchecked
                {
                    // Each field is folded in as hash = 29 * hash + fieldHash, with nulls counted
                    // as 0, over the same fields Equals compares. DataFromAgreement contributes
                    // its content hash, so equal organizations holding separate agreement objects
                    // hash alike.
                    int hashCode = organizationIdField.GetHashCode();
                    hashCode = 29 * hashCode + (innField != null ? innField.GetHashCode() : 0);
                    hashCode = 29 * hashCode + (kppField != null ? kppField.GetHashCode() : 0);
                    hashCode = 29 * hashCode + (organizationNameField != null ? organizationNameField.GetHashCode() : 0);
                    hashCode = 29 * hashCode + (dataFromAgreementField != null ? dataFromAgreementField.GetHashCode() : 0);
                    hashCode = 29 * hashCode + needsRegistrationField.GetHashCode();
                    hashCode = 29 * hashCode + (whyNeedsRegistrationField != null ? whyNeedsRegistrationField.GetHashCode() : 0);
                    return hashCode;
                }
        }

        private Guid organizationIdField;
        private string innField;
        private string kppField;
        private string organizationNameField;
        [CanBeNull]
        private DataFromAgreement dataFromAgreementField;
        private bool needsRegistrationField;
        private string whyNeedsRegistrationField;

        public Guid OrganizationId
        {
            get { return organizationIdField; }
            set { organizationIdField = value; }
        }

        public string Inn
        {
            get { return innField; }
            set { innField = value; }
        }

        public string Kpp
        {
            get { return kppField; }
            set { kppField = value; }
        }

        public string OrganizationName
        {
            get { return organizationNameField; }
            set { organizationNameField = value; }
        }

        public DataFromAgreement DataFromAgreement
        {
            get { return dataFromAgreementField; }
            set { dataFromAgreementField = value; }
        }

        public bool NeedsRegistration
        {
            get { return needsRegistrationField; }
            set { needsRegistrationField = value; }
        }
        public string WhyNeedsRegistration
        {
            get { return whyNeedsRegistrationField; }
            set { whyNeedsRegistrationField = value; }
        }
    }
}
