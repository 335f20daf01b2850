/*
 * Content that behaves like DocumentContent with the default gzip. It persists itself as a
 * SignatureContentInfo instead of a plain DocumentContentInfo.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class SignatureContent : DocumentContent
    {
        internal SignatureContent(Guid id, [NotNull] IDataWithSize documentContent)
            : base(id, documentContent)
        {
        }

        internal SignatureContent(Guid id, [NotNull] byte[] documentContent)
            : base(id, documentContent.ToDataWithSize())
        {
        }

        internal SignatureContent(DocumentContentInfo documentContentInfo)
            : base(documentContentInfo)
        {
        }

        public override DocumentContentInfo ToDocumentContentInfo()
        {
            // Uses the same compressed bytes, location and compression as the base class; only the
            // info type differs.
            return new SignatureContentInfo(Id, GetCompressedContent(), DocumentContentLocation.Blob, DocumentContentCompression.GZip);
        }
    }
}
