/*
 * Derives a non-null job name string from a docflow, for use with the request-docflow jobs.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public interface IRequestLandaNexDocflowJobNameResolver
    {
        [NotNull]
        string Resolve([NotNull] LandaNexDocflow docflow);
    }
}
