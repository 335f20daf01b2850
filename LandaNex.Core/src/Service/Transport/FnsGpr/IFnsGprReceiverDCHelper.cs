/*
 * Finds, creates and updates MNS report docflow containers while FnsGpr packages are received.
 * GetDC resolves a non-null container from a package. FindDC may return null for an id. CreateDC
 * starts a container from a report proxy. The Add methods attach confirmation, protocol and
 * notification proxies with their times, and AddProtocol returns a Protocol. ChangeStatus works on
 * any IFnsReportDC.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public interface IFnsGprReceiverDCHelper
    {
        [NotNull]
        MNSReportDC GetDC([NotNull] Package package);
        [CanBeNull]
        MNSReportDC FindDC(Guid dcId);

        MNSReportDC CreateDC(Guid dcId, DateTime createTime, IDocumentProxy reportProxy);

        void AddConfirmation(MNSReportDC dc, IDocumentProxy confirmationProxy, DateTime packageDateTime);

        Protocol AddProtocol(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime);

        void AddNotification(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime);

        void AssignFileName(MNSReportDC dc, string fileName);

        void ChangeStatus(IFnsReportDC dc, Fns534ReportDCStatus status);
    }
}
