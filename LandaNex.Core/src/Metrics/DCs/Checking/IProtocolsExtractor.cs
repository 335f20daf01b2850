/*
 * Pulls the CheckProtocol array out of a CheckTask; the result is annotated never null.
 */
using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public interface IProtocolsExtractor
    {
        [NotNull]
        CheckProtocol[] ExtractFrom([NotNull] CheckTask checkTask);
    }
}
