/*
 * RemoveLessRelevantFrom filters a docflow sequence against database contents, dropping entries
 * judged less relevant. Input and output are non-null sequences.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public interface IKELiteDocflowsExistingInDBRemover
    {
        [NotNull]
        IEnumerable<LandaNexDocflow> RemoveLessRelevantFrom([NotNull] IEnumerable<LandaNexDocflow> docflowsList);
    }
}
