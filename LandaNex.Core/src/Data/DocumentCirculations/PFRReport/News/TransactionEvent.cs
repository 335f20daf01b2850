/*
 * Describes one transaction inside a circulation event: its id, type, UTC time and the total size
 * of documents and signatures in bytes. Equality compares all four fields. The hash code folds the
 * same fields with multiplier 29, in the order they are compared. DCEvent holds arrays of these.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class TransactionEvent : IEquatable<TransactionEvent>
    {
        public Guid TransactionId
        {
            get => transactionId;
            set => transactionId = value;
        }

        public string TransactionType
        {
            get => transactionType;
            set => transactionType = value;
        }

        public DateTime UtcDateTime
        {
            get => utcDateTime;
            set => utcDateTime = value;
        }

        public uint TotalSizeOfDocumentsAndSignaturesInBytes
        {
            get => totalSizeOfDocumentsAndSignaturesInBytes;
            set => totalSizeOfDocumentsAndSignaturesInBytes = value;
        }

        /// <summary>
        /// The type string goes through object.Equals, so two null types are equal. The size is
        /// compared directly as uint.
        /// </summary>
        public bool Equals(TransactionEvent transactionEvent)
        {
            if (transactionEvent == null)
                return false;
            if (!Equals(transactionId, transactionEvent.transactionId))
                return false;
            if (!Equals(transactionType, transactionEvent.transactionType))
                return false;
            if (!Equals(utcDateTime, transactionEvent.utcDateTime))
                return false;
            if (totalSizeOfDocumentsAndSignaturesInBytes != transactionEvent.totalSizeOfDocumentsAndSignaturesInBytes)
                return false;
            return true;
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as TransactionEvent);
        }

        public override int GetHashCode()
        {
            var result = transactionId.GetHashCode();
            result = 29 * result + (transactionType != null ? transactionType.GetHashCode() : 0);
            result = 29 * result + utcDateTime.GetHashCode();
            // The uint size is cast to int. In the default unchecked context a size above
            // int.MaxValue wraps negative, so 3000000000 becomes -1294967296, and the result stays
            // consistent for equal sizes.
            result = 29 * result + (int)totalSizeOfDocumentsAndSignaturesInBytes;
            return result;
        }

        private Guid transactionId;
        private string transactionType;
        private DateTime utcDateTime;
        private uint totalSizeOfDocumentsAndSignaturesInBytes;
    }
}
