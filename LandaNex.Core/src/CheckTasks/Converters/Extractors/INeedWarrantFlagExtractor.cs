using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    /// <summary>
    /// Reads from the metadata whether a warrant check is needed.
    /// </summary>
    public interface INeedWarrantFlagExtractor
    {
        /// <summary>
        /// The metadata may be null; like metadata without the flag, it gives no option and throws.
        /// </summary>
        CheckWarrantOption ExtractFrom([CanBeNull] IDictionary<string, string> metaInfo);
    }
}
