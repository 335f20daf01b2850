/*
 * Declares storage of document content keyed by document id: create it from sized data, fetch it,
 * and remove it by the same Guid.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDocumentContentManager
    {
        IDocumentContent Create(Guid documentId, IDataWithSize data, bool canSaveToFileSystem);
        IDocumentContent Get(Guid documentId);
        void Remove(Guid documentId);
    }
}
