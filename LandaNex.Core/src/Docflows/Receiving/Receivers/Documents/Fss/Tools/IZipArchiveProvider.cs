/*
 * Get builds non-null zip archive data from a SignaturesCheckingResult. Its IDataWithSize result
 * has the shape IReceiptDataExtractor.ExtractFrom takes.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools
{
    public interface IZipArchiveProvider
    {
        [NotNull]
        IDataWithSize Get([NotNull] SignaturesCheckingResult signaturesCheckingResult);
    }
}
