/*
 * Builds a COM-visible report document descriptor from a source report, extending
 * DocumentDescriptor with organization and form fields. The private constructor copies each field
 * once. The two reporting-period bounds are turned into strings by
 * COMDateTimeRepresentation.ToCanonicalString, so COM clients get text rather than date values.
 * Outside code obtains an instance only through Create, which passes a possibly null source to
 * COMDescriptorsFactory.CreateSafely.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns
{
    [Guid("FFC01D0A-C5EA-4cb0-99C3-591F31BD061A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FnsReportDescriptor : DocumentDescriptor, COM.Descriptors.Fns.IFnsReportDescriptor
    {
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        private FnsReportDescriptor(
            [NotNull] IFnsReportDescriptor source)
            : base(source)
        {
            // The base constructor has already received source, so this check only guards the
            // copies below.
            if(source == null)
                throw new ArgumentNullException("source");
            Inn = source.Inn;
            Kpp = source.Kpp;
            FullName = source.FullName;
            IdPol = source.IdPol;
            FormName = source.FormName;
            // Both period bounds go through the same converter, so COM clients get them in one
            // consistent text form and must parse it back themselves.
            ReportingPeriodStart = COMDateTimeRepresentation.ToCanonicalString(source.ReportingPeriodStart);
            ReportingPeriodFinish = COMDateTimeRepresentation.ToCanonicalString(source.ReportingPeriodFinish);
            Knd = source.Knd;
            PrizVidDok = source.PrizVidDok;
            FormNameFromKnd = source.FormNameFromKnd;
        }

        [NotNull]
        public string Inn { get; private set; }

        [NotNull]
        public string Kpp { get; private set; }

        [CanBeNull]
        public string FullName { get; private set; }

        [NotNull]
        public string IdPol { get; private set; }

        /// <summary>
        /// FormName and FormNameFromKnd are copied independently from separate source values, and
        /// either may be null.
        /// </summary>
        [CanBeNull]
        public string FormName { get; private set; }

        [NotNull]
        public string ReportingPeriodStart { get; private set; }

        [NotNull]
        public string ReportingPeriodFinish { get; private set; }

        [CanBeNull]
        public string Knd { get; private set; }

        [CanBeNull]
        public string PrizVidDok { get; private set; }

        [CanBeNull]
        public string FormNameFromKnd { get; private set; }

        internal static FnsReportDescriptor Create(
            [CanBeNull] IFnsReportDescriptor source)
        {
            return COMDescriptorsFactory
                .CreateSafely(source, s => new FnsReportDescriptor(s));
        }
    }
}
