/*
 * Exposes an IReport to COM through the _Report interface by forwarding document, DC and report
 * fields to the wrapped report, with no other state. Create is the only way to build one and
 * returns null for a null report. Text and PreviewText both return the UserTextHelper text, and
 * Inn and Kpp are split out of the report's InnKpp pair.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("66AB84BE-06E2-482a-B71C-270F0E442753")]
    [OldCOMType]
    public class ReportCOMAdapter : _Report
    {
        private readonly IReport report;

        private ReportCOMAdapter(IReport report)
        {
            this.report = report;
        }

        public string Text()
        {
            return UserTextHelper.GetText(report);
        }

        public string UserType()
        {
            return report.Description;
        }

        public string PreviewText()
        {
            return UserTextHelper.GetText(report);
        }

        #region _MNSReportDC Members

        public _MNSReportDC MNSReportDC
        {
            // Throws InvalidCastException if the report's DC is not a Core MNSReportDC.
            get { return MNSReportDCCOMAdapter.Create((TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.MNSReportDC)report.DC); }
        }

        #endregion

        #region _Document Members

        public Guid Id
        {
            get { return report.Id; }
        }

        public byte[] Content
        {
            get { return report.GetContent(); }
        }

        public IEnumerable Signatures
        {
            // Lazily projected: conversion runs each time the caller enumerates, not when the
            // property is read.
            get { return report.Signatures.Select(t => ConvertHelper.SignatureConvert(t)); }
        }

        #endregion

        #region _Report Members

        public string IdPol
        {
            get { return report.IdPol; }
        }

        public string FormName
        {
            get { return report.FormName; }
        }

        public DateTime ReportingPeriodStart
        {
            get { return report.ReportingPeriodStart; }
        }

        public DateTime ReportingPeriodFinish
        {
            get { return report.ReportingPeriodFinish; }
        }

        public string FullName
        {
            get { return report.FullName; }
        }

        public string Inn
        {
            // GetInnKpp is called afresh for each of Inn and Kpp, so reading both makes two calls.
            get { return report.GetInnKpp().Inn; }
        }

        public string Kpp
        {
            get { return report.GetInnKpp().Kpp; }
        }

        #endregion

        internal static ReportCOMAdapter Create(IReport report)
        {
            // Null maps to null, so the COM side gets no adapter for a missing report.
            return report == null ? null : new ReportCOMAdapter(report);
        }
    }
}
