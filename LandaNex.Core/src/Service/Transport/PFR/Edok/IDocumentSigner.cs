/*
 * Signs a document and returns the signature as non-null data; its two overloads accept either a
 * SignatureTypeObsolete or a LandaNexSignatureType.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Edok
{
    public interface IDocumentSigner
    {
        [NotNull]
        IDataWithSize Sign([NotNull] IDocument document, [NotNull] SignatureTypeObsolete signatureType);

        [NotNull]
        IDataWithSize Sign([NotNull] IDocument document, [NotNull] LandaNexSignatureType signatureType);
    }
}
