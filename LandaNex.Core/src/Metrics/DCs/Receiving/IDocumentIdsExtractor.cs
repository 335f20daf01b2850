/*
 * Collects the distinct Guid document ids of a docflow into a HashSet; a null docflow is allowed
 * and the result is never null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public interface IDocumentIdsExtractor
    {
        [NotNull]
        HashSet<Guid> ExtractFrom([CanBeNull] LandaNexDocflow docflow);
    }
}
