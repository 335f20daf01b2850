/*
 * ExtractFrom takes zip archive data and returns the receipt data inside it, both as non-null
 * IDataWithSize.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fss.Tools
{
    public interface IReceiptDataExtractor
    {
        [NotNull]
        IDataWithSize ExtractFrom([NotNull] IDataWithSize zipArchive);
    }
}
