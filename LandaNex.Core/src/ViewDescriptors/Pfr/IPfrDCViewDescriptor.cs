/*
 * Declares the read-only view of a PFR report circulation. It exposes status, registration number,
 * inspection title, organization INN and KPP, reporting period, form type and name, and correction
 * type.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr
{
    public interface IPfrDCViewDescriptor : IDCViewDescriptor
    {
        PFRReportDCStatus Status { get; }

        string PfrRegistrationNumber { get; }

        string InspectionTitle { get; }

        string OrganizationInn { get; }

        string OrganizationKpp { get; }

        /// <summary>
        /// Both period bounds are nullable, unlike the DateTime periods in the FNS views.
        /// </summary>
        DateTime? ReportingPeriodBegin { get; }

        DateTime? ReportingPeriodEnd { get; }

        string ReportingPeriod { get; }

        string FormType { get; }

        string FormName { get; }

        string CorrectionType { get; }
    }
}
