/*
 * Declares creation of letter DCs on top of IDCManager<LetterDCBase>. A Pfr letter is built from
 * its direction, Pfr organization and inspection. A general letter is built from an optional
 * organization and optional sender and recipient contacts. A Pfr-letter status setter is also
 * declared.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ILetterDCManager : IDCManager<LetterDCBase>
    {
        /// <summary>
        /// A null parentLetterDCId and a null attachment sequence are both allowed; the body proxy
        /// is required and carries a content type.
        /// </summary>
        PfrLetterDC CreatePfrLetter(
            Guid dcId,
            [NotNull] PfrLetterDirection letterDirection,
            [NotNull] IPFROrganization pfrOrganization,
            [NotNull] PFRInspection pfrInspection,
            DateTime createTime,
            string letterTopic,
            [CanBeNull] string letterCategory,
            [CanBeNull] Guid? parentLetterDCId,
            [NotNull] IDocumentProxyWithContentType letterBody,
            [CanBeNull] IEnumerable<IFileDocumentProxy> letterAttachments);

        /// <summary>
        /// Unlike CreatePfrLetter, the caller chooses initialStatus, and the organization and
        /// contacts may be null.
        /// </summary>
        LetterDC CreateLetter(
            Guid dcId,
            DateTime creationTime,
            LetterDCStatus initialStatus,
            [CanBeNull] IOrganization organization,
            [CanBeNull] LetterContact sender,
            [CanBeNull] LetterContact recipient,
            [CanBeNull] Guid? parentLetterDCId,
            string letterSubject,
            [NotNull] IDocumentProxyWithContentType letterBody,
            [CanBeNull] IEnumerable<IFileDocumentProxy> letterAttachments);

        void SetStatus([NotNull] PfrLetterDC dc, PfrLetterDCStatus status);
    }
}
