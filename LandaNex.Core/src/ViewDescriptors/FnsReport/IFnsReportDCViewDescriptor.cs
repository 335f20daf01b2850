/*
 * Declares the read-only view shared by FNS report circulations. It exposes form name, KND,
 * PrizVidDok, IdPol, reporting period, inspection code, and the reporting party's INN, KPP and
 * full name, plus print status.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    public interface IFnsReportDCViewDescriptor : IDCViewDescriptor, IHasPrintStatus
    {
        string FormName { get; }

        DateTime BeginPeriod { get; }

        DateTime EndPeriod { get; }

        string KND { get; }

        string PrizVidDok { get; }

        string IdPol { get; }

        string TerritorialInspCode { get; }

        string ReportInn { get; }

        string ReportKpp { get; }

        string ReportFullName { get; }
    }
}
