/*
 * Declares the read-only view of an SFR report circulation. It exposes status, form name,
 * inspection title, organization INN and KPP, SFR registration number, nullable period bounds and
 * correction type, plus print status.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Sfr
{
    public interface ISfrReportDCViewDescriptor : IDCViewDescriptor, IHasPrintStatus
    {
        SfrReportDCStatus Status { get; }

        string FormName { get; }

        string InspectionTitle { get; }

        string OrganizationInn { get; }

        string OrganizationKpp { get; }

        string SfrRegistrationNumber { get; }

        DateTime? BeginPeriod { get; }
        DateTime? EndPeriod { get; }

        string CorrectionType { get; }
    }
}
