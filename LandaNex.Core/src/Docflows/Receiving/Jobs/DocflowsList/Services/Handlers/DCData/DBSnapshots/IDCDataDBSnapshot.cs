/*
 * ContainsMoreRelevant reports, for one non-null docflow, whether the snapshot holds something
 * more relevant than that docflow.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.DCData.DBSnapshots
{
    public interface IDCDataDBSnapshot
    {
        bool ContainsMoreRelevant([NotNull] LandaNexDocflow docflow);
    }
}
