/*
 * Declares bookkeeping of file-backed content records keyed by Guid; each call runs on an
 * IDbConnection that the caller passes in.
 */
using System;
using System.Data;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDocumentContentsFileInfosManager
    {
        bool Contains(IDbConnection dbConnection, Guid id);
        void Add(IDbConnection dbConnection, Guid id, string filePath, long compressedSize);
        void Remove(IDbConnection dbConnection, Guid id);
    }
}
