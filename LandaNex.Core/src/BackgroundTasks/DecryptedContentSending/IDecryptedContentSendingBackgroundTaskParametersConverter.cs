/*
 * Converts decrypted-content sending parameters from the stored BackgroundTaskParameter array into
 * a typed parameters object, and from that object into a string dictionary.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DecryptedContentSending
{
    public interface IDecryptedContentSendingBackgroundTaskParametersConverter
    {
        [NotNull]
        DecryptedContentSendingBackgroundTaskParameters ToDecryptedContentSendingBackgroundTaskParameters
        (
            [NotNull] BackgroundTaskParameter[] backgroundTaskParameters
        );

        /// <summary>
        /// For a round trip to hold, the keys produced here must match the names that
        /// ToDecryptedContentSendingBackgroundTaskParameters reads back.
        /// </summary>
        [NotNull]
        IDictionary<string, string> ToDictionary
        (
            [NotNull] DecryptedContentSendingBackgroundTaskParameters decryptedSendingBackgroundTaskParameters
        );
    }
}
