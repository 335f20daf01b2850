/*
 * Detect returns the LandaNexSignatureType of a LandaNexDocument, never null per its annotation.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface IKELiteSignatureTypeDetector
    {
        [NotNull]
        LandaNexSignatureType Detect([NotNull] LandaNexDocument document);
    }
}
