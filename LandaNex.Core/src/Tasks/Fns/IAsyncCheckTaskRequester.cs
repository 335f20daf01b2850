/*
 * Turns a stored async task into a non-null CheckTask from the V2 docflow API.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface IAsyncCheckTaskRequester
    {
        [NotNull]
        CheckTask Request([NotNull] AsyncTask task);
    }
}
