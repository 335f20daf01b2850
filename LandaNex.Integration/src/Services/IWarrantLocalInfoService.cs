/*
 * Manages IWarrantLocalInfo entries keyed by account ID, Inn and Kpp. A caller can list them all,
 * find one (null when absent), set one from bytes or from a file, or remove one.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [ComVisible(false)]
    public interface IWarrantLocalInfoService : IService
    {
        [NotNull]
        ICollection<IWarrantLocalInfo> GetAll();

        [CanBeNull]
        IWarrantLocalInfo Find([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp);

        void Set([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant, [CanBeNull] byte[] warrantContent);

        /// <summary>
        /// Works like Set, except that the warrant content is named by a file, and that file name
        /// may be null.
        /// </summary>
        void SetFromFile([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp, bool needWarrant,
                         [CanBeNull] string warrantInfoFileName);

        void Remove([NotNull] string accountId, [NotNull] string inn, [NotNull] string kpp);
    }
}
