/*
 * Describes a pension fund protocol-like document with the type name supplied by the caller and
 * content kind always Xml. It adds the send time and whether the protocol is affirmative.
 * PfrDocumentDescriptorFactory reuses it for protocols, protocol checks, refinement notices and
 * decline notices.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
    internal class PfrReportProtocolDocumentDescriptor : DocumentDescriptor, IPfrReportProtocolDocumentDescriptor
    {
        /// <summary>
        /// documentType comes from the caller, for example "declineNotice", so one class serves
        /// several document kinds.
        /// </summary>
        private PfrReportProtocolDocumentDescriptor([NotNull] IPFRReportProtocolDocument source, string documentType)
            : base(source,
                   documentType,
                   Core.Data.DocumentCirculations.ContentType.Xml)
        {
            // Both values are copied from the source once, at construction.
            SendDateTime = source.SendDateTime;
            IsAffirmative = source.IsAffirmative;
        }

        public DateTime SendDateTime { get; private set; }
        public bool IsAffirmative { get; private set; }

        public static IPfrReportProtocolDocumentDescriptor Create([NotNull] IPFRReportProtocolDocument source, string documentType)
        {
            return DescriptorsFactory.CreateSafely(source, s => new PfrReportProtocolDocumentDescriptor(s, documentType));
        }
    }
}
