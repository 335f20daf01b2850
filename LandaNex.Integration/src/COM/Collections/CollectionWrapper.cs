/*
 * Exposes a .NET ICollection to COM callers through the dual ICollectionWrapper interface, while
 * still acting as an ordinary ICollection for managed code. Every member forwards to the wrapped
 * collection. Both GetEnumerator versions hand back an EnumeratorWrapper around a fresh enumerator
 * of that collection, so COM clients step through the items with MoveNext, Current and Reset.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("BB3F00FB-73A3-4722-B27D-81B0CA40DFA2")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class CollectionWrapper : ICollectionWrapper, ICollection
    {
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        internal CollectionWrapper([NotNull] ICollection collection)
        {
            this.collection = collection;
        }

        public IEnumeratorWrapper GetEnumerator()
        {
            return new EnumeratorWrapper(collection.GetEnumerator());
        }

        public int Count { get { return collection.Count; } }

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            collection.CopyTo(array, index);
        }

        int ICollection.Count { get { return Count; } }

        bool ICollection.IsSynchronized { get { return collection.IsSynchronized; } }

        object ICollection.SyncRoot { get { return collection.SyncRoot; } }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new EnumeratorWrapper(collection.GetEnumerator());
        }

        #endregion

        /// <summary>
        /// Replaces the wrapped collection after construction. Later Count and GetEnumerator calls
        /// read the new collection, but enumerators already handed out keep walking the old one.
        /// </summary>
        internal void Init(ICollection collection)
        {
            this.collection = collection;
        }

        private ICollection collection;
    }
}
