/*
 * A stored V2 clarification protocol, with its content type supplied by the caller. It is not an
 * IStatReportErrorProtocolDocument, yet the status calculator maps it to ProtocolFailed;
 * StatReportDC counts it among V2 protocols.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolV2ConditionalPositiveDocument : DocumentWithAssignedContentType
    {
        public StatReportProtocolV2ConditionalPositiveDocument([NotNull] IDC dc,
                                                               [NotNull] IDocumentContent documentContent,
                                                               ContentType contentType,
                                                               DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        public StatReportProtocolV2ConditionalPositiveDocument()
        {
        }

        public override string UserType { get { return "Уведомление об уточнении"; } }
    }
}
