/*
 * Request turns one LandaNexDocflowsListRequest into a non-null List of docflows, while the list
 * service takes a whole sequence of requests.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters
{
    public interface IKELiteDocflowsListRequester
    {
        [NotNull]
        List<LandaNexDocflow> Request([NotNull] LandaNexDocflowsListRequest request);
    }
}
