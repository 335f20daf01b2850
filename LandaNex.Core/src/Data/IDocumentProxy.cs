/*
 * Gives a document's id, its data, its bytes (annotated never null) and its size as a long.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDocumentProxy
    {
        Guid Id { get; }
        IDataWithSize Data { get; }
        [NotNull]
        byte[] Content { get; }
        long Size { get; }
    }
}
