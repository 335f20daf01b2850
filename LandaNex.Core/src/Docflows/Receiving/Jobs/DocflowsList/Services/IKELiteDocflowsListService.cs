/*
 * GetDocflowsList takes several LandaNexDocflowsListRequest values and returns one non-null List,
 * so the docflows from all requests end up in a single list.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services
{
    public interface IKELiteDocflowsListService
    {
        [NotNull]
        List<LandaNexDocflow> GetDocflowsList([NotNull] IEnumerable<LandaNexDocflowsListRequest> requests);
    }
}
