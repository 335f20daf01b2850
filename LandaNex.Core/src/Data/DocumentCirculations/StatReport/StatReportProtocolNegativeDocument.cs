/*
 * A stored V1 rejection protocol for a stat report, with its content type supplied by the caller.
 * It is an IStatReportErrorProtocolDocument, StatReportDC counts it among V1 protocols, and the
 * status calculator maps it to ProtocolFailed.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolNegativeDocument : DocumentWithAssignedContentType, IStatReportErrorProtocolDocument
    {
        public StatReportProtocolNegativeDocument([NotNull] IDC dc,
                                            [NotNull] IDocumentContent documentContent,
                                            ContentType contentType,
                                            DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportProtocolNegativeDocument()
        {
        }

        public override string UserType { get { return "Уведомление об отказе"; } }
    }
}
