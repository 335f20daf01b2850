/*
 * Declares the lifecycle of Pfr report DCs: creation from paired proxies and attachments, status
 * changes, and adding a description document. It also covers assigning a Pfr organization and
 * inspection, signing, and lookup by id or as the active set.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IPFRReportManager : IDCManager
    {
        /// <summary>
        /// Each tuple pairs two document proxies; attachments must not be null, though the type
        /// allows an empty sequence.
        /// </summary>
        IPFRReportDC Create(System.Guid dcId, System.DateTime createTime, IEnumerable<LandaNexTuple<IDocumentProxy, IDocumentProxy>> bunchesWithProtocols, [NotNull] IEnumerable<IFileDocumentProxy> attachments);

        void SetStatus(IPFRReportDC dc, PFRReportDCStatus status);

        PFRReportDescriptionDocument AddDescriptionDocument(IPFRReportDC dc, IDocumentProxy documentProxy, DateTime creationTime);

        void AssignSubjects([NotNull] IPFRReportDC dc, [NotNull] IPFROrganization pfrOrganization, PFRInspection pfrInspection);

        ISignature Sign(IDocument document, IPFROrganization organization, SignatureTypeObsolete signatureType);

        IPFRReportDC Find(System.Guid dcId);

        IPFRReportDC Get(System.Guid dcId);

        IPFRReportDC[] GetActive();

        [CanBeNull] IDocument FindDocument(System.Guid id);
    }
}
