/*
 * Converts Pfr decrypted-content sending parameters from stored BackgroundTaskParameter items into
 * a typed object, and from that object into a string dictionary. ToParameters accepts any
 * IEnumerable of parameters.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.PfrDecryptedContentSending
{
    public interface IPfrDecryptedContentSendingBackgroundTaskParametersConverter
    {
        [NotNull]
        PfrDecryptedContentSendingBackgroundTaskParameters ToParameters([NotNull] IEnumerable<BackgroundTaskParameter> parameters);

        [NotNull]
        IDictionary<string, string> ToDictionary([NotNull] PfrDecryptedContentSendingBackgroundTaskParameters parameters);
    }
}
