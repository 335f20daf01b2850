/*
 * Exposes a PFR report protocol to COM, adding the send time as a canonical string and whether the
 * protocol is affirmative.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    [ComVisible(true)]
    [Guid("F3E84466-852D-4EBB-9427-C1FE0FAB25AC")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PfrReportProtocolDocumentDescriptor : DocumentDescriptor, IPfrReportProtocolDocumentDescriptor
    {
        /// <summary>
        /// The base constructor receives the source before this null check runs.
        /// </summary>
        private PfrReportProtocolDocumentDescriptor([NotNull] Integration.Descriptors.Pfr.IPfrReportProtocolDocumentDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The send time reaches COM clients as text, not as a DateTime.
            SendDateTime = source.SendDateTime.ToCanonicalString();
            IsAffirmative = source.IsAffirmative;
        }

        public string SendDateTime { get; private set; }
        public bool IsAffirmative { get; private set; }

        /// <summary>
        /// Selected by PfrDocumentDescriptorFactory for sources implementing
        /// IPfrReportProtocolDocumentDescriptor.
        /// </summary>
        internal static PfrReportProtocolDocumentDescriptor Create([CanBeNull] Integration.Descriptors.Pfr.IPfrReportProtocolDocumentDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new PfrReportProtocolDocumentDescriptor(sourceCur));
        }

    }
}
