/*
 * Wraps a .NET IEnumerable so COM clients can walk it through IEnumerableWrapper. The explicit
 * IEnumerable method serves managed code and the public one serves COM. Both build a new
 * EnumeratorWrapper over a new enumerator of the source, so each call starts its own independent
 * pass.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections
{
    [Guid("90530D48-A51E-4f54-834D-F5FAFF5E8EEB")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class EnumerableWrapper : IEnumerableWrapper, IEnumerable
    {
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        internal EnumerableWrapper([NotNull] IEnumerable enumerable)
        {
            this.enumerable = enumerable;
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new EnumeratorWrapper(enumerable.GetEnumerator());
        }

        #endregion

        #region IEnumerableWrapper Members

        public IEnumeratorWrapper GetEnumerator()
        {
            return new EnumeratorWrapper(enumerable.GetEnumerator());
        }

        #endregion

        private readonly IEnumerable enumerable;
    }
}
