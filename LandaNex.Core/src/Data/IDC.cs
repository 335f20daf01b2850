/*
 * Contract for a container of IDocument instances with meta info, an account, timing and
 * capability flags. Lookups come in pairs: Find methods may return null, Get methods are annotated
 * never null, and the generic overloads filter by TDocument.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDC
  {
    IDocument[] GetDocuments();

    [CanBeNull]
    IDocument FindDocument(Guid documentId);

    /// <summary>
    /// Annotated never null, unlike FindDocument(Guid) above; use Find when the id may be absent.
    /// </summary>
    [NotNull]
    IDocument GetDocument(Guid documentId);

    [NotNull]
    TDocument[] GetDocuments<TDocument>() where TDocument : class, IDocument;

    [CanBeNull]
    TDocument FindDocument<TDocument>() where TDocument : class, IDocument;

    [CanBeNull]
    IDocument FindDocument(Type documentType);

    [NotNull]
    IDocument[] FindDocuments(Type documentType);

    [NotNull]
    TDocument GetDocument<TDocument>() where TDocument : class, IDocument;

    [CanBeNull]
    TDocument FindLatestDocument<TDocument>() where TDocument : class, IDocument;

    [NotNull]
    List<TDocument> FindDocuments<TDocument>() where TDocument : class, IDocument;

    void AddDocument(IDocument document);
    void RemoveDocument([NotNull] IDocument document);

    void AddMetaInfo([NotNull] IDCMetaInfo metaInfo);
    void RemoveMetaInfo([NotNull] IDCMetaInfo metaInfo);
    /// <summary>
    /// Looks up meta info by name and may return null.
    /// </summary>
    [CanBeNull]
    IDCMetaInfo FindMetaInfo(string metaName);

    /// <summary>
    /// Annotated never null, while the Account property below may be null.
    /// </summary>
    [NotNull]
    IAccount GetAccount();

    [CanBeNull]
    string CheckPassword { get; set; }

    List<ICheckDocument> CheckDocuments { get; }

    Guid Id { get; }

    [CanBeNull]
    IAccount Account { get; }

    DateTime CreateTime { get; }
    DateTime? SendTime { get; set; }
    Guid? CreatorId { get; set; }

    [CanBeNull]
    IBadDCInfo BadDCInfo { get; set; }

    DCType DCType { get; }

    DCUIStatus UIStatus { get; }

    bool IsRead { get; set; }

    bool IsArchived { get; set; }

    bool CanRemove { get; }

    /// <summary>
    /// Capability flags a caller can test before checking, sending, sending with errors or loading
    /// a check result.
    /// </summary>
    bool CanCheck { get; }

    bool CanSend { get; }

    bool CanSendWithErrors { get; }

    bool CanLoadCheckResult { get; }

    DateTime LastChangeDateTimeUTC { get; set; }
  }
}
