/*
 * Defines the XML-serialized reply to sending a Format4 package and its serializer. The reply
 * carries a Positive flag, optional exception type and message, an optional ReceptionResult, and a
 * transaction Id. Both types compare by value, so two replies read from identical XML are equal
 * and hash alike.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    /// <summary>
    /// The serializer only fixes DocumentSerializer to this response type and forwards an optional
    /// log.
    /// </summary>
    public class SendPackageFormat4ResponseSerializer : DocumentSerializer<SendPackageFormat4Response>
    {
        public SendPackageFormat4ResponseSerializer(log4net.ILog log = null)
            : base(log)
        {
        }
    }

    /// <summary>
    /// The XML root element name is set explicitly, so renaming the class does not change the
    /// serialized form.
    /// </summary>
    [XmlRoot(ElementName = "SendPackageResponse")]
    public class SendPackageFormat4Response : IEquatable<SendPackageFormat4Response>
    {
        public bool Positive
        {
            get
            {
                return positiveField;
            }
            set
            {
                positiveField = value;
            }
        }

        /// <summary>
        /// With IsNullable set, XmlSerializer writes a null value as an element marked xsi:nil
        /// instead of leaving the element out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public string ExceptionType
        {
            get
            {
                return exceptionTypeField;
            }
            set
            {
                exceptionTypeField = value;
            }
        }

        [XmlElement(IsNullable=true)]
        public string ExceptionMessage
        {
            get
            {
                return exceptionMessageField;
            }
            set
            {
                exceptionMessageField = value;
            }
        }

        [XmlElement("ReceptionResult", IsNullable=true)]
        [CanBeNull]
        public ReceptionResult ReceptionResult { get; set; }

        [XmlElement("TransactionId", IsNullable=true)]
        public Guid? TransactionId { get; set; }

        bool positiveField;
        string exceptionTypeField;
        string exceptionMessageField;

        /// <summary>
        /// The values are compared pairwise through the static object Equals, which treats two
        /// nulls as equal. ReceptionResult is compared through its own Equals override.
        /// </summary>
        public bool Equals(SendPackageFormat4Response sendPackageFormat4Response)
        {
            if (sendPackageFormat4Response == null)
                return false;

            if (!Equals(positiveField, sendPackageFormat4Response.positiveField))
                return false;

            if (!Equals(exceptionTypeField, sendPackageFormat4Response.exceptionTypeField))
                return false;

            if (!Equals(exceptionMessageField, sendPackageFormat4Response.exceptionMessageField))
                return false;

            if (!Equals(ReceptionResult, sendPackageFormat4Response.ReceptionResult))
                return false;

            if (!Equals(TransactionId, sendPackageFormat4Response.TransactionId))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            // A null argument or one of another type becomes null through the as cast and compares
            // unequal.
            return Equals(obj as SendPackageFormat4Response);
        }

        public override int GetHashCode()
        {
            // For example, with Positive true and every other value null, the hash starts at 1 and
            // is multiplied by 29 four times, giving 707281.
            var hashCodeValue = positiveField.GetHashCode();
            hashCodeValue = 29 * hashCodeValue + (exceptionTypeField != null ? exceptionTypeField.GetHashCode() : 0);
            hashCodeValue = 29 * hashCodeValue + (exceptionMessageField != null ? exceptionMessageField.GetHashCode() : 0);
            hashCodeValue = 29 * hashCodeValue + (ReceptionResult != null ? ReceptionResult.GetHashCode() : 0);
            hashCodeValue = 29 * hashCodeValue + (TransactionId.HasValue ? TransactionId.GetHashCode() : 0);

            return hashCodeValue;
        }
    }

    public class ReceptionResult : IEquatable<ReceptionResult>
    {
        [XmlElement("SendDateTime")]
        public DateTime? SendDateTime { get; set; }

        [XmlElement("ConfirmationTransactionId")]
        public Guid? ConfirmationTransactionId { get; set; }

        /// <summary>
        /// XmlSerializer writes a byte array as base64 text.
        /// </summary>
        [XmlElement("ConfirmationPackage")]
        public byte[] ConfirmationPackage { get; set; }

        public bool Equals(ReceptionResult other)
        {
            if (other == null)
                return false;

            if (!Equals(SendDateTime, other.SendDateTime))
                return false;

            if (!Equals(ConfirmationTransactionId, other.ConfirmationTransactionId))
                return false;

            // The arrays are compared through EnumerableEqualityComparer instead of by reference,
            // so copies with the same bytes can count as equal.
            if (!EnumerableEqualityComparer.AreEqual(ConfirmationPackage, other.ConfirmationPackage))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            return Equals(obj as ReceptionResult);
        }

        public override int GetHashCode()
        {
            // A nullable with no value hashes to 0, so results with no time and no Id start from
            // 0.
            var hashCode = ConfirmationTransactionId.GetHashCode() ^ SendDateTime.GetHashCode();
            if (ConfirmationPackage != null)
            {
                // Every byte is XORed in, so order does not matter. For example, {1, 2, 3}
                // contributes 1^2^3 = 0, the same as an empty array.
                hashCode ^= ConfirmationPackage.Aggregate(
                    0,
                    (hashCodeValue, itemValue) => hashCodeValue ^ itemValue);
            }

            return hashCode;
        }
    }
}
