/*
 * Declares the read-only view of an FSS circulation. It exposes status, the report and FSS ids,
 * three registration number fields, reporting period, subordinate code, organization INN and KPP,
 * NumCorr, ReportingPeriod and form name, plus print status.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fss
{
    public interface IFssDCViewDescriptor : IDCViewDescriptor, IHasPrintStatus
    {
        FssDCStatus Status { get; }

        string ReportId { get; }

        string FssRegistrationNumber { get; }

        string FssDopRegistrationNumber { get; }

        string ActualRegistrationNumber { get; }

        DateTime BeginPeriod { get; }

        DateTime EndPeriod { get; }

        string SubordinateCode { get; }

        string OrganizationInn { get; }

        string OrganizationKpp { get; }

        string NumCorr { get; }

        string ReportingPeriod { get; }

        string FssId { get; }

        string FormName { get; }
    }
}
