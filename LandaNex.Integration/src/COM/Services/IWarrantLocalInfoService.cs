/*
 * Manages, for COM callers, a store of IWarrantLocalInfo records addressed by the triple of
 * account id, Inn and Kpp. Callers can list all records, find one, set a record from content or
 * from a file, and remove one.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{
    [ComVisible(true), Guid("2C7229B8-52F6-4559-A6BF-F118D48462C0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWarrantLocalInfoService
    {
        [NotNull]
        ICollectionWrapper GetAll();

        /// <summary>
        /// The result is marked CanBeNull, so callers must handle a null result for a triple with
        /// no record.
        /// </summary>
        [CanBeNull]
        IWarrantLocalInfo Find([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp);

        void Set([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant, [NotNull, MarshalAs(UnmanagedType.AsAny)] IEnumerable warrantContent);
        /// <summary>
        /// Works like Set, but the content source is a file name that may be null, while Set
        /// requires non-null content.
        /// </summary>
        void SetFromFile([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant, [CanBeNull] string warrantInfoFileName);

        void Remove([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp);

        [NotNull]
        string ServiceName { get; }
    }
}
