/*
 * DCKey-to-value map for reference types. GetOrDefault yields null, the default for a class
 * TValue, when a key is absent, and Values enumerates the stored entries.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps
{
    public interface IDCKeyToValueMap<TValue> where TValue : class
    {
        void Put([NotNull] DCKey key, [NotNull] TValue value);
        [CanBeNull]
        TValue GetOrDefault([NotNull] DCKey key);

        [NotNull]
        IEnumerable<TValue> Values { get; }
    }
}
