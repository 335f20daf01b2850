/*
 * Holds one document-circulation event: the abon, user, organization and circulation identifiers,
 * a type string, and the transaction events on that circulation. Value equality checks every
 * field, handing the transaction arrays to EnumerableEqualityComparer.AreEqual. The hash code
 * mixes the same fields but uses only the length of the transaction array.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News
{
    public class DCEvent : IEquatable<DCEvent>
    {
        public Guid AbonId
        {
            get => abonIdField;
            set => abonIdField = value;
        }

        public Guid UserId
        {
            get => userIdField;
            set => userIdField = value;
        }

        public Guid OrgId
        {
            get => orgIdField;
            set => orgIdField = value;
        }

        public Guid DCId
        {
            get => dCIdField;
            set => dCIdField = value;
        }

        public string DCType
        {
            get => dCTypeField;
            set => dCTypeField = value;
        }

        public TransactionEvent[] TransactionEvents
        {
            get => transactionEventsField;
            set => transactionEventsField = value;
        }

        /// <summary>
        /// Returns false at the first field that differs. The two-argument Equals calls resolve to
        /// object.Equals, which boxes the Guids and treats two null type strings as equal.
        /// </summary>
        public bool Equals(DCEvent dcEvent)
        {
            if (dcEvent == null)
                return false;

            if (!Equals(abonIdField, dcEvent.abonIdField))
                return false;
            if (!Equals(userIdField, dcEvent.userIdField))
                return false;
            if (!Equals(orgIdField, dcEvent.orgIdField))
                return false;
            if (!Equals(dCIdField, dcEvent.dCIdField))
                return false;
            if (!Equals(dCTypeField, dcEvent.dCTypeField))
                return false;
            if (!EnumerableEqualityComparer.AreEqual(transactionEventsField, dcEvent.transactionEventsField))
                return false;

            return true;
        }

        /// <summary>
        /// The same reference returns true at once. An object of another type becomes null through
        /// the as-cast, so it compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as DCEvent);
        }

        /// <summary>
        /// Folds the fields together with multiplier 29, starting from the circulation id. The
        /// transaction array adds only its length, or 0 when null, so events that differ only in
        /// their transaction contents share a hash. For example, a null type and a null array each
        /// add 29 * result + 0.
        /// </summary>
        public override int GetHashCode()
        {
            var result = dCIdField.GetHashCode();
            result = 29 * result + abonIdField.GetHashCode();
            result = 29 * result + userIdField.GetHashCode();
            result = 29 * result + orgIdField.GetHashCode();
            result = 29 * result + (dCTypeField != null ? dCTypeField.GetHashCode() : 0);
            result = 29 * result + (transactionEventsField != null ? transactionEventsField.Length : 0);
            return result;
        }

        private Guid abonIdField;
        private Guid userIdField;
        private Guid orgIdField;
        private Guid dCIdField;
        private string dCTypeField;
        private TransactionEvent[] transactionEventsField;
    }
}
