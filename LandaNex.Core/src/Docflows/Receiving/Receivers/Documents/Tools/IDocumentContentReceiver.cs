/*
 * Receive yields a document's content for an account and IDC as non-null IDataWithSize, the shape
 * IDocumentDatabaseSaver.Save accepts as documentContent.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface IDocumentContentReceiver
    {
        [NotNull]
        IDataWithSize Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocument document);
    }
}
