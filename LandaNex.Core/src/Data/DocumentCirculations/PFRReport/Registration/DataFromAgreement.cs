/*
 * Holds an organization's agreement details (registration numbers, agreement number and date, a
 * code and the chief certificate bytes) as an XML-serializable value with value equality and
 * copying. Equals and GetHashCode read the backing fields directly, so they compare the stored
 * date even though the AgreementDate getter returns an adjusted value. Clone gives the copy its
 * own certificate byte array, and Organization.Clone relies on it to deep-copy its agreement data.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration
{
    public class DataFromAgreement : ICloneable, IEquatable<DataFromAgreement>
    {
        public object Clone()
        {
            // MemberwiseClone copies references, so the RegNumbers array stays shared with the
            // original. Only the certificate bytes are duplicated below, so changing one copy's
            // certificate bytes leaves the other untouched.
            var clone = (DataFromAgreement)MemberwiseClone();
            clone.chiefCertificateField = chiefCertificateField == null ? null : (byte[])chiefCertificateField.Clone();
            return clone;
        }

        public bool Equals(DataFromAgreement dataFromAgreement)
        {
            if (dataFromAgreement == null)
            {
                return false;
            }

            // Registration numbers are compared by value and in order, so {"1","2"} and {"2","1"}
            // are not equal.
            if (!regNumbersField.SequenceEqual(dataFromAgreement.regNumbersField))
            {
                return false;
            }
            if (!Equals(agreementNumberField, dataFromAgreement.agreementNumberField))
            {
                return false;
            }
            if (!Equals(agreementDateField, dataFromAgreement.agreementDateField))
            {
                return false;
            }
            if (!Equals(upfrCodeField, dataFromAgreement.upfrCodeField))
            {
                return false;
            }
            if (!EnumerableEqualityComparer.AreEqual(chiefCertificateField, dataFromAgreement.chiefCertificateField))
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
            return Equals(obj as DataFromAgreement);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hash of the elements, as in RegistrationRequest, so equal separate arrays hash alike.
                int hashCode = regNumbersField.Aggregate(0, (h, s) => 29 * h + (s != null ? s.GetHashCode() : 0));
                hashCode = 29 * hashCode + (agreementNumberField != null ? agreementNumberField.GetHashCode() : 0);
                hashCode = 29 * hashCode + agreementDateField.GetHashCode();
                hashCode = 29 * hashCode + (upfrCodeField != null ? upfrCodeField.GetHashCode() : 0);
                // Only the certificate length enters the hash. Equal contents always have equal
                // length, so this stays consistent with Equals: two different 512-byte
                // certificates collide here, and Equals still tells them apart.
                hashCode = 29 * hashCode + (chiefCertificateField != null ? chiefCertificateField.Length : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Starts as an empty array rather than null, so Equals and GetHashCode have something to
        /// enumerate on a fresh instance.
        /// </summary>
        private string[] regNumbersField = new string[0];
        private string agreementNumberField;
        private DateTime agreementDateField;
        private string upfrCodeField;
        private byte[] chiefCertificateField;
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

        public DateTime AgreementDate
        {
            // The getter returns the stored date passed through GetCorrectForDb, while the setter
            // stores the value exactly as given.
            get { return agreementDateField.GetCorrectForDb(); }
            set { agreementDateField = value; }
        }

        public string UpfrCode
        {
            get { return upfrCodeField; }
            set { upfrCodeField = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] ChiefCertificate
        {
            get { return chiefCertificateField; }
            set { chiefCertificateField = value; }
        }

        /// <summary>
        /// Written as its own element carrying the chief certificate bytes. Its setter discards the
        /// value, so when XML is read back only the ChiefCertificate element fills the field.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
        public byte[] BookkeeperCertificate
        {
            get { return chiefCertificateField; }
            set { }
        }
    }
}
