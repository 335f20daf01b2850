/*
 * Lets a COM client walk a .NET ICollection. Assign stores the collection and one enumerator taken
 * from it, and MoveNext, Current and Reset drive that enumerator. Until Assign runs, every member
 * throws CollectionWrapperNotAssignedException through Check.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [Guid("60989C93-1E08-4b59-9314-1E319BC6AAEB")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    [OldCOMType]
    public class CollectionWrapper : _CollectionWrapper
    {
        private ICollection currentCollection;
        private IEnumerator enumerator;

        public void Assign(ICollection collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            currentCollection = collection;
            // Calling Assign again replaces both fields and restarts enumeration. If a standard
            // collection is changed after this point, the stored enumerator throws
            // InvalidOperationException on its next MoveNext.
            enumerator = currentCollection.GetEnumerator();
        }

        public void Reset()
        {
            Check();
            enumerator.Reset();
        }

        public bool MoveNext()
        {
            Check();
            return enumerator.MoveNext();
        }

        public int Count
        {
            get
            {
                Check();
                // Read from the collection, not the enumerator, so it does not depend on the
                // current position.
                return currentCollection.Count;
            }
        }

        public object Current
        {
            get
            {
                Check();
                return enumerator.Current;
            }
        }

        private void Check()
        {
            if (currentCollection == null || enumerator == null)
                throw new CollectionWrapperNotAssignedException();
        }
    }
}
