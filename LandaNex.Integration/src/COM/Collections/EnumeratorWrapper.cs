/*
 * Adapts a .NET IEnumerator to the dual IEnumeratorWrapper COM interface. The explicit IEnumerator
 * members call the public ones, which pass straight to the wrapped enumerator, so managed and COM
 * callers share one cursor position. MoveNext must return true before Current is read. Reset does
 * whatever the wrapped enumerator's Reset does.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("011F1460-60E5-40fb-8CED-EA5C1D68C853")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EnumeratorWrapper : IEnumeratorWrapper, IEnumerator
    {
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        internal EnumeratorWrapper([NotNull] IEnumerator enumerator)
        {
            this.enumerator = enumerator;
        }

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get { return Current; }
        }

        bool IEnumerator.MoveNext()
        {
            return MoveNext();
        }

        void IEnumerator.Reset()
        {
            Reset();
        }

        #endregion

        #region IEnumeratorWrapper Members

        public object Current
        {
            get { return enumerator.Current; }
        }

        public bool MoveNext()
        {
            return enumerator.MoveNext();
        }

        public void Reset()
        {
            enumerator.Reset();
        }

        #endregion

        private readonly IEnumerator enumerator;
    }
}
