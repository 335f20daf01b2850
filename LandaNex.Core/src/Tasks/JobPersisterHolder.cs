/*
 * Holds one job persister in a static field, so every instance returns the same object.
 * SetPersister replaces it, and calling it with null restores a new default JobPersister built
 * from the container.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class JobPersisterHolder : IJobPersisterHolder
    {
        public IJobPersister Persister
        {
            get { return holdedPersister; }
        }

        private static IJobPersister holdedPersister = new JobPersister(KEContainer.Instance.Get<ISessionContainerFactory>());

        public static void SetPersister(IJobPersister persister = null)
        {
            holdedPersister = persister ?? new JobPersister(KEContainer.Instance.Get<ISessionContainerFactory>());
        }
    }
}
