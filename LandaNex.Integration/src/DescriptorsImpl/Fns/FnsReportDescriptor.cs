/*
 * Captures an FNS report as a document descriptor labelled "report" with the report's own content
 * type. The constructor copies the report's identifying and period fields into properties with
 * private setters, so the values are fixed at creation and later changes to the report do not
 * show. The constructor is private, so instances come only from Create, which hands construction
 * to DescriptorsFactory.CreateSafely.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsReportDescriptor : DocumentDescriptor, IFnsReportDescriptor
    {
        private FnsReportDescriptor([NotNull] IReport source)
            : base(source, "report", source.ContentType)
        {
            // GetInnKpp is called once per field, so Inn and Kpp come from separate calls.
            Inn = source.GetInnKpp().Inn;
            Kpp = source.GetInnKpp().Kpp;
            FullName = source.FullName;
            IdPol = source.IdPol;
            FormName = source.FormName;
            ReportingPeriodStart = source.ReportingPeriodStart;
            ReportingPeriodFinish = source.ReportingPeriodFinish;
            Knd = source.Knd;
            PrizVidDok = source.PrizVidDok;
            FormNameFromKnd = source.FormNameFromKnd;
        }

        /// <summary>
        /// NotNull is an annotation only; the constructor copies Inn, Kpp and IdPol from the source
        /// without checking them.
        /// </summary>
        [NotNull]
        public string Inn { get; private set; }
        [NotNull]
        public string Kpp { get; private set; }
        [CanBeNull]
        public string FullName { get; private set; }
        [NotNull]
        public string IdPol { get; private set; }
        [CanBeNull]
        public string FormName { get; private set; }
        public DateTime ReportingPeriodStart { get; private set; }
        public DateTime ReportingPeriodFinish { get; private set; }
        [CanBeNull]
        public string Knd { get; private set; }
        [CanBeNull]
        public string PrizVidDok { get; private set; }
        [CanBeNull]
        public string FormNameFromKnd { get; private set; }

        [CanBeNull]
        public static IFnsReportDescriptor Create([CanBeNull] IReport source)
        {
            return DescriptorsFactory.CreateSafely(source, s => new FnsReportDescriptor(s));
        }
    }
}
