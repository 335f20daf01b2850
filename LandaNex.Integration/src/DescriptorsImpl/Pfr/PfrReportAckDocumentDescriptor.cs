/*
 * Describes a pension fund report acknowledgement, with the fixed type name
 * "reportAcknowledgement" and content kind Xml. On top of the base document data it adds the time
 * the report was received. Create builds it through DescriptorsFactory.CreateSafely.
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
    internal class PfrReportAckDocumentDescriptor : DocumentDescriptor, IPfrReportAckDocumentDescriptor
    {
        private PfrReportAckDocumentDescriptor([NotNull] IPFRReportAcknowledgementDocument source)
            : base(source,
                   "reportAcknowledgement",
                   Core.Data.DocumentCirculations.ContentType.Xml)
        {
            // The receive time is copied once at construction and not re-read later.
            ReceiveDateTime = source.ReceiveDateTime;
        }

        public DateTime ReceiveDateTime { get; private set; }

        public static IPfrReportAckDocumentDescriptor Create([NotNull] IPFRReportAcknowledgementDocument source)
        {
            return DescriptorsFactory.CreateSafely(source, s => new PfrReportAckDocumentDescriptor(s));
        }
    }
}
