/*
 * Exposes a PFR bunch document to COM. It adds file, form, correction, reporting-period and batch
 * details to the base document fields. Optional period dates stay null when absent and otherwise
 * become canonical strings. Only Create can build one.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    [ComVisible(true)]
    [Guid("F808B955-9F49-47E7-905E-1945B5C8E30D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PfrBunchDocumentDescriptor : DocumentDescriptor, IPfrBunchDocumentDescriptor
    {
        /// <summary>
        /// The base constructor runs first with the same source, so the null check below only runs
        /// after it.
        /// </summary>
        private PfrBunchDocumentDescriptor([NotNull] Integration.Descriptors.Pfr.IPfrBunchDocumentDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            FileName = source.FileName;
            RegistrationNumber = source.RegistrationNumber;
            FormName = source.FormName;
            CorrectionType = source.CorrectionType;
            // A source with no ReportingPeriodBegin value gives null here rather than a formatted
            // string, so COM clients must expect null. The end of the period is handled the same
            // way.
            ReportingPeriodBegin = !source.ReportingPeriodBegin.HasValue ? null : source.ReportingPeriodBegin.ToCanonicalString();
            ReportingPeriodEnd = !source.ReportingPeriodEnd.HasValue ? null : source.ReportingPeriodEnd.ToCanonicalString();
            FormType = source.FormType;
            BatchNumber = source.BatchNumber;
            BunchType = source.BunchType;
        }

        public string FileName { get; private set; }
        public string RegistrationNumber { get; private set; }
        public string FormName { get; private set; }
        public string CorrectionType { get; private set; }
        public string ReportingPeriodBegin { get; private set; }
        public string ReportingPeriodEnd { get; private set; }
        public string FormType { get; private set; }
        /// <summary>
        /// An int copied unchanged; the other fields are strings.
        /// </summary>
        public int BatchNumber { get; private set; }
        public string BunchType { get; private set; }

        /// <summary>
        /// Called by PfrDocumentDescriptorFactory when the source implements
        /// IPfrBunchDocumentDescriptor.
        /// </summary>
        internal static PfrBunchDocumentDescriptor Create([CanBeNull] Integration.Descriptors.Pfr.IPfrBunchDocumentDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new PfrBunchDocumentDescriptor(sourceCur));
        }
    }
}
