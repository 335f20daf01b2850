/*
 * Get yields a non-null IEnumerable of DCData records. It may be lazy, so enumerating it twice can
 * repeat the work.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders
{
    public interface IDCsDataProvider
    {
        [NotNull]
        IEnumerable<Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots.DataProviders.DCData> Get();
    }
}
