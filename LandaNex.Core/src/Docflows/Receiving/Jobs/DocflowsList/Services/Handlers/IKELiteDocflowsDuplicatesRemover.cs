/*
 * RemoveFrom turns a non-null docflow sequence into a non-null sequence without duplicates.
 * Because both are IEnumerable, the result is a new sequence and not an edited argument.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public interface IKELiteDocflowsDuplicatesRemover
    {
        [NotNull]
        IEnumerable<LandaNexDocflow> RemoveFrom([NotNull] IEnumerable<LandaNexDocflow> docflowsList);
    }
}
