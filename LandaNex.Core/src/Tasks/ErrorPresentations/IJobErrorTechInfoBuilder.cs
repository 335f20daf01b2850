/*
 * Composes a technical info string from a job, its exception and the user environment, all of
 * which must be non-null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    public interface IJobErrorTechInfoBuilder
    {
        string Build([NotNull] IJob job, [NotNull] Exception exception, [NotNull] IUserEnvironment userEnvironment);
    }
}
