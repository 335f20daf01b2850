/*
 * A signature on a document: its id, type, content data, certificate and owning document, all
 * annotated non-null except the id. Two older members, Content and SignatureTypeObsolete, remain
 * but are marked Obsolete.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface ISignature
    {
        Guid Id { get; }
        [NotNull]
        LandaNexSignatureType SignatureType { get; }

        [NotNull]
        IDataWithSize ContentData { get; }

        [NotNull]
        ICertificate Certificate { get; }

        [NotNull]
        IDocument Document { get; }

        [NotNull]
        [Obsolete("Use ContentData")]
        byte[] Content { get; }

        [NotNull]
        [Obsolete("Use SignatureType")]
        SignatureType SignatureTypeObsolete { get; }
    }
}
