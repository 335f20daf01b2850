/*
 * Saves a received document's content for an IDC and returns the typed document that results.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public interface IDocumentDatabaseSaver
    {
        /// <summary>
        /// createDocument builds the TDocument from an IDocumentContent and ContentType. Save's
        /// non-null result is of that TDocument type.
        /// </summary>
        [NotNull]
        TDocument Save<TDocument>(
            [NotNull] IDC dc,
            [NotNull] LandaNexDocument landaNexDocument,
            [NotNull] IDataWithSize documentContent,
            [NotNull] Func<IDocumentContent, ContentType, TDocument> createDocument) where TDocument : class, IDocument;
    }
}
