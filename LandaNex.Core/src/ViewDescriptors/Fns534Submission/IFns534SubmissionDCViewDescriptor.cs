/*
 * Declares the read-only display view of an FNS 534 submission circulation. It adds the reporting
 * period bounds, status, form name and codes, submitter INN and KPP, taxpayer full name and
 * inspection codes to the common circulation view and print status.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fns534Submission
{
    public interface IFns534SubmissionDCViewDescriptor : IDCViewDescriptor, IHasPrintStatus
    {
        System.DateTime BeginPeriod { get; }
        System.DateTime EndPeriod { get; }
        Fns534SubmissionDCStatus Status { get; }
        string FormName { get; }
        string IfnsCode { get; }
        string Knd { get; }
        string PrizVidDok { get; }
        string SubmissionInn { get; }
        string SubmissionKpp { get; }
        string TaxPayerFullName { get; }
        string TerritorialInspectionCode { get; }
    }
}
