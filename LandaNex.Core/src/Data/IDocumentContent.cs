/*
 * The stored body of a document. It tells whether the content is available and present, where it
 * is kept and how it is compressed. It offers raw data, a zip-compressed copy, a byte array
 * annotated never null, and a DocumentContentInfo summary.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDocumentContent
    {
        Guid Id { get; }
        bool IsAvailable { get; }
        IDataWithSize GetData();
        IDataWithSize GetZipCompressedData();
        bool HasContent { get; }
        DocumentContentLocation Location { get; }
        DocumentContentCompression Compression { get; }

        [NotNull]
        byte[] GetContent();

        DocumentContentInfo ToDocumentContentInfo();
    }
}
