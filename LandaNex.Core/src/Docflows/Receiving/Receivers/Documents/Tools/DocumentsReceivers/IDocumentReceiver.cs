using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public interface IDocumentReceiver
    {
        /// <summary>
        /// When saveSignatures is false, signatures are not stored with the document; by default they are.
        /// </summary>
        [NotNull]
        TDocument Receive<TDocument>(
            [NotNull] IAccount account,
            [NotNull] IDC dc,
            [NotNull] LandaNexDocument landaNexDocument, 
            [NotNull] Func<IDocumentContent, ContentType, TDocument> createDocument,
            bool saveSignatures = true) where TDocument : class, IDocument;
    }
}
