/*
 * A non-generic set contract over ICollection, adding single and bulk add and remove operations, a
 * membership test and an emptiness check.
 */
using System.Collections;


namespace Org.BouncyCastle.Utilities.Collections
{
    public interface ISet
        : ICollection, IEnumerable
    {
        void Add(object o);

        void AddAll(IEnumerable e);

        void Clear();

        bool Contains(object o);

        bool IsEmpty { get; }

        void Remove(object o);

        void RemoveAll(IEnumerable e);
    }
}
