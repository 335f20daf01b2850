/*
 * Declares the untyped operations over IDC items and their documents: counting, finding, updating
 * fields such as send time, archive and read state, creator and check password, removing, and
 * adding, replacing or removing documents and their content. Generic document methods choose the
 * document type through a type argument constrained to class and IDocument.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IDCManager
    {
        int GetTotalCount();
        void SetCheckPassword(IDC dc, string checkPassword);
        IDocumentContent GetDocumentContent(Guid docId);

        IList<DC> FindDCs(IList<Guid> dcIds);

        /// <summary>
        /// FindDC may return null, whereas GetDC is annotated never null.
        /// </summary>
        [CanBeNull]
        IDC FindDC(Guid dcId);

        [NotNull]
        IDC GetDC(Guid dcId);
        void Update(IDC dc);
        void UpdateSendTime(Guid dcId, DateTime sendTime);
        void UpdateLastChangeDateTimeUTC([NotNull] IDC dc, DateTime value);
        void ChangeArchivedState(IDC dc, bool isArchived);
        /// <summary>
        /// Besides per-item overloads, archive and read state have bulk overloads that take lists
        /// of ids, and ChangeReadState also takes params IDC items.
        /// </summary>
        void ChangeArchivedState(bool isArchived, IList<Guid> dcs);
        void ChangeReadState(bool isRead, IList<Guid> dcs);
        void Remove(IDC dc);
        bool Exists(Guid dcId);
        void UpdateSendTime(IDC dc, DateTime sendTime);
        void UpdateSendTimeIfNull(Guid dcId, DateTime sendTime);
        void UpdateCreator(IDC dc, Guid? userId);
        void RemoveDocument(IDocument document);
        void SetHasDecryptedContentSent([NotNull] IHasDecryptedContentSentSign document, bool value);

        /// <summary>
        /// The caller supplies the function that turns an IDocumentContent into the TDocument to
        /// return.
        /// </summary>
        TDocument AddDocument<TDocument>(IDocumentProxy documentProxy, Func<IDocumentContent, TDocument> createDocument) where TDocument : class, IDocument;

        /// <summary>
        /// These three removals select documents by TDocument type within the given IDC; the last
        /// one also narrows them to one parent document id.
        /// </summary>
        void RemoveDocument<TDocument>([NotNull] IDC dc) where TDocument : class, IDocument;
        void RemoveDocuments<TDocument>([NotNull] IDC dc) where TDocument : class, IDocument;
        void RemoveAllDocumentsForParent<TDocument>([NotNull] IDC dc, Guid parentDocumentId) where TDocument : class, IDocument;
        void UpdateDocumentContent(IDocument document, IDocumentProxy documentProxy, IFormatsDocumentGetter formatsDocumentGetter);

        [NotNull]
        IAccount ReassignOrganizationIfNeeded(IDC fnsDC);
        void ChangeReadState(bool isRead, params IDC[] dcs);
        PrintedFormDocument AddPrintedFormDocument(IDC dc, IDocument document, IDataWithSize documentContent, ContentType contentType, PrintFormStatus printFormStatus);
    }
}
