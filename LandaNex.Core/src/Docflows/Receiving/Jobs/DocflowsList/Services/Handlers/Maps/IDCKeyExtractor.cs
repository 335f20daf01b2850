/*
 * Derives one DCKey type from either a LandaNexDocflow or a DCData record, so values from both
 * sources can be matched by key.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps
{
    public interface IDCKeyExtractor
    {
        [NotNull]
        DCKey ExtractFrom([NotNull] LandaNexDocflow docflow);

        [NotNull]
        DCKey ExtractFrom([NotNull] DCData.DBSnapshots.DataProviders.DCData data);
    }
}
