/*
 * A stored V2 rejection protocol, with its content type supplied by the caller. It is an
 * IStatReportErrorProtocolDocument that StatReportDC counts among V2 protocols, and it maps to
 * ProtocolFailed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolV2RejectDocument : DocumentWithAssignedContentType, IStatReportErrorProtocolDocument
    {
        public StatReportProtocolV2RejectDocument([NotNull] IDC dc,
                                            [NotNull] IDocumentContent documentContent,
                                            ContentType contentType,
                                            DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportProtocolV2RejectDocument()
        {
        }

        public override string UserType { get { return "Уведомление об отклонении"; } }
    }
}
