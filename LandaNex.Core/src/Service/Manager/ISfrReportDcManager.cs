/*
 * Declares the SFR report circulation manager on top of the generic DC manager. It creates a
 * circulation with a caller-supplied id, sets its status, attaches provider protocol documents
 * with their creation time, and assigns the SFR organization.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ISfrReportDcManager : IDCManager<ISfrReportDC>
    {
        [NotNull]
        SfrReportDC Create(
            Guid dcId,
            DateTime createTime,
            [NotNull] IDocumentProxy document);

        void SetStatus([NotNull] ISfrReportDC dc, SfrReportDCStatus status);

        [NotNull]
        IProviderProtocol AddProviderProtocol([NotNull] ISfrReportDC dc, [NotNull] IDocumentProxy reportProtocolProxy, DateTime creationTime);

        void AssignSubjects([NotNull] ISfrReportDC dc, [NotNull] IOrganization sfrOrganization);
        /// <summary>
        /// The inspection may be null here, while the shorter overload does not take one at all.
        /// </summary>
        void AssignSubjects([NotNull] ISfrReportDC dc, [NotNull] IOrganization sfrOrganization, [CanBeNull] SfrInspection sfrInspection);
    }
}
