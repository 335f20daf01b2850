/*
 * Pair of integers exposed as Index (Item1) and Count (Item2), with value equality over both
 * items. An object is equal to another only when its runtime type is exactly IndexCountPair, so
 * instances of any subclass never compare equal.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;


namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class IndexCountPair : LandaNexTuple<int, int>
    {
        /// <summary>
        /// The second argument, named pair, becomes Item2 and is therefore what Count returns.
        /// </summary>
        public IndexCountPair(int index, int pair) : base(index, pair)
        {
        }

        public bool Equals(IndexCountPair other)
        {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Compares the items by value, so new IndexCountPair(2, 5) equals a different instance
            // built with (2, 5) but not one built with (2, 6).
            return Equals(other.Item1, Item1) && Equals(other.Item2, Item2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type check rather than an is-test, so a derived instance holding the same
            // items still returns false.
            if (obj.GetType() != typeof (IndexCountPair))
                return false;

            return Equals((IndexCountPair) obj);
        }

        public override int GetHashCode()
        {
            // Reuses the tuple's hash, so objects that are equal here need the base hash to be
            // built from the same two items.
            return base.GetHashCode();
        }

        public int Index
        {
            get { return Item1; }
        }

        public int Count
        {
            get { return Item2; }
        }
    }
}
