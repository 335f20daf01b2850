/*
 * Sort returns the given docflows as a non-null ordered sequence. The order lives in the returned
 * sequence, since an IEnumerable argument cannot be rearranged.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public interface IKELiteDocflowsListSorter
    {
        [NotNull]
        IEnumerable<LandaNexDocflow> Sort([NotNull] IEnumerable<LandaNexDocflow> docflowsList);
    }
}
