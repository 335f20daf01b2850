/*
 * Carries one organization's registration request as an XML-serializable value: the organization
 * id, registration numbers, agreement number and date, a code and the chief certificate content.
 * RegistrationRequestFactory fills it from an Organization and its DataFromAgreement, and
 * RegistrationRequestSerializer writes it under the registrationRequest document name. Equality
 * compares the arrays by content, and the hash is built to agree with it.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class RegistrationRequest : IEquatable<RegistrationRequest>
    {
        public bool Equals(RegistrationRequest registrationRequest)
        {
            if (registrationRequest == null)
            {
                return false;
            }

            if (!OrganizationId.Equals(registrationRequest.OrganizationId))
            {
                return false;
            }
            // Registration numbers are compared in order and by value, not by array reference.
            if (!RegNumbers.SequenceEqual(registrationRequest.RegNumbers))
            {
                return false;
            }
            if (!Equals(AgreementNumber, registrationRequest.AgreementNumber))
            {
                return false;
            }
            // This compares the full DateTime, so two requests with the same day but different
            // times are unequal, even though the XML date element keeps only the day.
            if (!Equals(AgreementDate, registrationRequest.AgreementDate))
            {
                return false;
            }
            if (!Equals(UpfrCode, registrationRequest.UpfrCode))
            {
                return false;
            }
            if (!EnumerableEqualityComparer.AreEqual(ChiefCertificateContent, registrationRequest.ChiefCertificateContent))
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
            return Equals(obj as RegistrationRequest);
        }

        /// <summary>
        /// Hash stays consistent with Equals; RegNumbers contributes a hash of its elements, so
        /// two equal requests holding different array instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = OrganizationId.GetHashCode();
                // Worked fold: for RegNumbers {"A","B"} this term is 29 * hash("A") + hash("B"),
                // and an empty array adds 0.
                hashCode = 29 * hashCode + RegNumbers.Aggregate(0, (h, s) => 29 * h + (s != null ? s.GetHashCode() : 0));
                hashCode = 29 * hashCode + (AgreementNumber != null ? AgreementNumber.GetHashCode() : 0);
                hashCode = 29 * hashCode + AgreementDate.GetHashCode();
                hashCode = 29 * hashCode + (UpfrCode != null ? UpfrCode.GetHashCode() : 0);
                // Only the certificate length is hashed. Equal contents always share a length, so
                // the hash and Equals stay consistent.
                hashCode = 29 * hashCode + (ChiefCertificateContent != null ? ChiefCertificateContent.Length : 0);
                return hashCode;
            }
        }

        private Guid organizationIdField;
        /// <summary>
        /// Empty rather than null, so SequenceEqual and Aggregate have something to enumerate on a
        /// new request.
        /// </summary>
        private string[] regNumbersField = new string[0];
        private string agreementNumberField;
        private DateTime agreementDateField;
        private string upfrCodeField;
        private byte[] chiefCertificateContentField;
        public Guid OrganizationId
        {
            get { return organizationIdField; }
            set { organizationIdField = value; }
        }

        [System.Xml.Serialization.XmlArray("RegNumbers")]
        [System.Xml.Serialization.XmlArrayItemAttribute("RegNumber")]
        public string[] RegNumbers
        {
            get { return regNumbersField; }
            set { regNumbersField = value; }
        }

        public string AgreementNumber
        {
            get { return agreementNumberField; }
            set { agreementNumberField = value; }
        }

        /// <summary>
        /// Written as an xsd:date, so only the day reaches the XML and the time of day is lost on a
        /// round trip.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public DateTime AgreementDate
        {
            get { return agreementDateField; }
            set { agreementDateField = value; }
        }

        public string UpfrCode
        {
            get { return upfrCodeField; }
            set { upfrCodeField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] ChiefCertificateContent
        {
            get { return chiefCertificateContentField; }
            set { chiefCertificateContentField = value; }
        }

        /// <summary>
        /// Reads and writes the same backing field as ChiefCertificateContent. Setting either one
        /// replaces both, and both elements are written with identical content.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] BookkeeperCertificateContent
        {
            get { return chiefCertificateContentField; }
            set { chiefCertificateContentField = value; }
        }
    }
}
