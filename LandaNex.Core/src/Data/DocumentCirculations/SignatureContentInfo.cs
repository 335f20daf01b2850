/*
 * DocumentContentInfo subtype for signature content that passes every constructor argument to the
 * base class. The protected parameterless constructor lets derived types create instances without
 * setting any members.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class SignatureContentInfo : DocumentContentInfo
    {
        public SignatureContentInfo(Guid documentId, [NotNull] byte[] compressedContent, DocumentContentLocation location, DocumentContentCompression compression)
            : base(documentId, compressedContent, location, compression)
        {
        }

        // ReSharper disable NotNullMemberIsNotInitialized
        protected SignatureContentInfo()
        {
        }
        // ReSharper restore NotNullMemberIsNotInitialized
    }
}
