/*
 * Pfr bunch document contract: registration number, form name and type, correction type, optional
 * reporting period, bunch type and optional organization name. It also inherits the
 * decrypted-content-sent flag and the IInnKppProvider and GFV document members.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPFRBunchDocument : IHasGfvDocument, IInnKppProvider, IHasDecryptedContentSentSign
    {
        /// <summary>
        /// Takes a non-null upfr code and uses it to set the document's file name.
        /// </summary>
        void SetFileNameWith([NotNull] string upfrCode);

        string PfrRegistrationNumber { get; }
        string FormName { get; }

        string CorrectionType { get; }

        [CanBeNull]
        LandaNexDatePeriod ReportingPeriod { get; }

        string FormType { get; }

        [Obsolete("Поле давно не используется, нужно только для обратной совместимости")]
        int BunchNumber { get; }

        PfrBunchType PfrBunchType { get; }

        /// <summary>Свойство является опциональным и сериализуется не всегда.</summary>
        [CanBeNull]
        string OrgName { get; }
    }
}
