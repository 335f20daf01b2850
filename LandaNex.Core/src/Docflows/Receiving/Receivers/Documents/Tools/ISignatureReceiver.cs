/*
 * Receive handles one LandaNexSignature for an existing IDocument, with the account, IDC and
 * source LandaNexDocument as context. It returns nothing, so its effect is a side effect.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface ISignatureReceiver
    {
        void Receive(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            [NotNull] IDocument document,
            [NotNull] LandaNexDocument landaNexDocument,
            [NotNull] LandaNexSignature signature);
    }
}
