/*
 * Collects the FNS report fields that every FNS circulation descriptor shares, so derived
 * descriptors such as the 534 one only add their own status and error values. Each constructor
 * first lets the base descriptor fill the common circulation data and then fills these properties
 * from its own source. The row path reads columns through the retriever using the table's column
 * handles. The object path reads the report returned by the circulation and its territorial
 * inspection. Only the constructors assign the properties, so their values do not change after
 * construction.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;
using System;
using IReport = TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport.IReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    /// <summary>
    /// Common FNS report fields, filled either from a SQL row through FnsReportTable or from a
    /// loaded IFnsReportDC.
    /// </summary>
    internal abstract class FnsReportDCViewDescriptor : DCViewDescriptor, IFnsReportDCViewDescriptor
    {
        /// <summary>
        /// Two nullable columns get defaults here: a missing size becomes 0, and a missing print
        /// status becomes the enum value cast from 0. The other columns are read with their
        /// declared types.
        /// </summary>
        protected FnsReportDCViewDescriptor(
            IRowValuesRetriever retriever,
            FnsReportTable table
            )
            : base(retriever, table)
        {
            // All values are read into a temporary first and then assigned, so every column is
            // fetched before any property is set.
            var fnsReportInfo = new
            {
                FormName = retriever.Get<string>(table.FormName),
                BeginPeriod = retriever.Get<DateTime>(table.BeginPeriod),
                EndPeriod = retriever.Get<DateTime>(table.EndPeriod),
                Size = retriever.Get<uint?>(table.Size) ?? 0,
                KND = retriever.Get<string>(table.KND),
                PrizVidDok = retriever.Get<string>(table.PrizVidDok),
                IdPol = retriever.Get<string>(table.IdPol),
                TerritorialInspCode = retriever.Get<string>(table.TerritorialInspCode),
                ReportInn = retriever.Get<string>(table.ReportInn),
                ReportKpp = retriever.Get<string>(table.ReportKpp),
                ReportFullName = retriever.Get<string>(table.ReportFullName),
                PrintStatus = (PrintFormStatus)(retriever.Get<int?>(table.PrintDocumentStatus) ?? 0)
            };

            FormName = fnsReportInfo.FormName;
            BeginPeriod = fnsReportInfo.BeginPeriod;
            EndPeriod = fnsReportInfo.EndPeriod;
            // The stored size is a uint, which widens into the long property, so any stored value
            // fits without overflow.
            Size = fnsReportInfo.Size;
            KND = fnsReportInfo.KND;
            PrizVidDok = fnsReportInfo.PrizVidDok;
            IdPol = fnsReportInfo.IdPol;
            TerritorialInspCode = fnsReportInfo.TerritorialInspCode;
            ReportInn = fnsReportInfo.ReportInn;
            ReportKpp = fnsReportInfo.ReportKpp;
            ReportFullName = fnsReportInfo.ReportFullName;
            PrintStatus = fnsReportInfo.PrintStatus;
        }

        /// <summary>
        /// Object path. Optional values are read null-tolerantly so a missing territorial
        /// inspection or printed form does not throw.
        /// </summary>
        protected FnsReportDCViewDescriptor(IFnsReportDC dc)
            : base(dc)
        {
            // Knd, PrizVidDok and Kpp go through GetStringSafely, while FormName, IdPol, Inn and
            // FullName are copied as they are.
            var fnsReport = dc.GetReport();
            var mnsReportInfo = new
            {
                FormName = fnsReport.FormName,
                BeginPeriod = fnsReport.ReportingPeriodStart,
                EndPeriod = fnsReport.ReportingPeriodFinish,
                KND = fnsReport.Knd.GetStringSafely(),
                PrizVidDok = fnsReport.PrizVidDok.GetStringSafely(),
                IdPol = fnsReport.IdPol,
                TerritorialInspCode = dc.TerritorialInspection?.SubjectId,
                ReportInn = fnsReport.Inn,
                ReportKpp = fnsReport.Kpp.GetStringSafely(),
                ReportFullName = fnsReport.FullName,
                PrintStatus = fnsReport.PrintedFormDocument?.Status ?? PrintFormStatus.None
            };

            // Size is not assigned on this path, so it keeps its default of 0.
            FormName = mnsReportInfo.FormName;
            BeginPeriod = mnsReportInfo.BeginPeriod;
            EndPeriod = mnsReportInfo.EndPeriod;
            KND = mnsReportInfo.KND;
            PrizVidDok = mnsReportInfo.PrizVidDok;
            IdPol = mnsReportInfo.IdPol;
            // This is null when the circulation has no territorial inspection.
            TerritorialInspCode = mnsReportInfo.TerritorialInspCode;
            ReportInn = mnsReportInfo.ReportInn;
            ReportKpp = mnsReportInfo.ReportKpp;
            ReportFullName = mnsReportInfo.ReportFullName;
            // When the report has no printed-form document, this is PrintFormStatus.None.
            PrintStatus = mnsReportInfo.PrintStatus;
        }

        /// <summary>
        /// Every descriptor built on this base reports the Fns type, whichever constructor filled
        /// it.
        /// </summary>
        public override DCType DCType => DCType.Fns;

        // ReSharper disable UnusedAutoPropertyAccessor.Local
        public string FormName { get; private set; }
        /// <summary>
        /// Both period dates are read as non-nullable DateTime on the row path, unlike Size and
        /// PrintStatus.
        /// </summary>
        public DateTime BeginPeriod { get; private set; }
        public DateTime EndPeriod { get; private set; }
        /// <summary>
        /// Read from the row's contentlength; the object path leaves it 0, as the report's
        /// ContentLength loads the whole content.
        /// </summary>
        public long Size { get; private set; }
        public string KND { get; private set; }
        public string PrizVidDok { get; private set; }
        public string IdPol { get; private set; }

        /// <summary>
        /// On the object path this holds the SubjectId of the circulation's territorial inspection.
        /// </summary>
        public string TerritorialInspCode { get; private set; }

        public string ReportInn { get; private set; }
        public string ReportKpp { get; private set; }
        public string ReportFullName { get; private set; }

        /// <summary>
        /// On the row path this comes from an integer column. On the object path it comes from the
        /// printed-form document's own status.
        /// </summary>
        public PrintFormStatus PrintStatus { get; private set; }
        // ReSharper restore UnusedAutoPropertyAccessor.Local
    }
}
