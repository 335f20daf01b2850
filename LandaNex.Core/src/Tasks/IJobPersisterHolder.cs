/*
 * Exposes the non-null job persister, so callers can reach it through this holder.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IJobPersisterHolder
    {
        [NotNull]
        IJobPersister Persister { get; }
    }
}
