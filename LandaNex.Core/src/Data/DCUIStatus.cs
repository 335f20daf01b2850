/*
 * Holds a UI status label with separate display and filter text, ordered by display text. The
 * generic subclass adds a typed Status value and orders by that value instead.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Immutable]
    public class DCUIStatusExtended<TStatus> : DCUIStatus
        where TStatus : IComparable
    {
        public DCUIStatusExtended([NotNull] string userText) : base(userText)
        {
        }

        public DCUIStatusExtended([NotNull] string userText, [CanBeNull] string filterText) : base(userText, filterText)
        {
        }

        /// <summary>
        /// Any object that is not the same generic subtype, including null, makes this instance
        /// compare as smaller (-1).
        /// </summary>
        public override int CompareTo(object other)
        {
            var otherDoc = other as DCUIStatusExtended<TStatus>;
            if (otherDoc == null)
                return -1;
            // Ordering depends only on Status, so two items with different text but equal Status
            // compare as 0.
            return Status.CompareTo(otherDoc.Status);
        }

        public TStatus Status { get; set; }
    }

    [Immutable]
    public class DCUIStatus : IComparable
    {
        public DCUIStatus([NotNull] string userText)
            : this(userText, null)
        {
        }

        public DCUIStatus([NotNull] string userText, [CanBeNull] string filterText)
        {
            UserText = userText;
            // Without separate filter text, filtering matches on the displayed text.
            FilterText = filterText ?? userText;
        }

        public virtual int CompareTo(object other)
        {
            var otherDoc = other as DCUIStatus;
            // Null or a non-DCUIStatus argument makes this instance sort first.
            if (otherDoc == null)
                return -1;
            // Uses the culture-sensitive string comparison of String.CompareTo.
            return UserText.CompareTo(otherDoc.UserText);
        }

        public override string ToString()
        {
            return UserText;
        }

        [NotNull]
        public string UserText { get; private set; }

        [NotNull]
        public string FilterText { get; private set; }
    }
}
