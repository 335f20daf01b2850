/*
 * A stored V2 format-mismatch protocol, with its content type supplied by the caller. It is an
 * IStatReportErrorProtocolDocument that StatReportDC counts among V2 protocols, and it maps to
 * ProtocolFailed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolV2NegativeDocument : DocumentWithAssignedContentType, IStatReportErrorProtocolDocument
    {
        public StatReportProtocolV2NegativeDocument([NotNull] IDC dc,
                                                    [NotNull] IDocumentContent documentContent,
                                                    ContentType contentType,
                                                    DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportProtocolV2NegativeDocument()
        {
        }

        public override string UserType { get { return "Уведомление о несоответствии формату"; } }
    }
}
