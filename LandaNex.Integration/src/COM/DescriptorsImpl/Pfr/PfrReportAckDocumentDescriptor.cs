/*
 * Exposes a PFR report acknowledgement to COM, adding the receive time as a canonical string to
 * the base document fields.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    [ComVisible(true)]
    [Guid("F75A5FFC-E644-4023-B402-4D612670A3A9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PfrReportAckDocumentDescriptor : DocumentDescriptor, IPfrReportAckDocumentDescriptor
    {
        /// <summary>
        /// The base constructor sees the source before the null check here.
        /// </summary>
        private PfrReportAckDocumentDescriptor([NotNull] Integration.Descriptors.Pfr.IPfrReportAckDocumentDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Converted without a HasValue test, unlike the optional period dates in
            // PfrBunchDocumentDescriptor, so the property is never left null here.
            ReceiveDateTime = source.ReceiveDateTime.ToCanonicalString();
        }

        [NotNull]
        public string ReceiveDateTime { get; private set; }

        internal static PfrReportAckDocumentDescriptor Create([CanBeNull] Integration.Descriptors.Pfr.IPfrReportAckDocumentDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new PfrReportAckDocumentDescriptor(sourceCur));
        }
    }
}
