/*
 * A stored V2 acceptance-for-processing protocol, with its content type supplied by the caller.
 * StatReportDC counts it among V2 protocols, and it is the only V2 protocol mapped to
 * ProtocolSuccess.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolV2PositiveDocument : DocumentWithAssignedContentType
    {
        public StatReportProtocolV2PositiveDocument([NotNull] IDC dc,
                                                    [NotNull] IDocumentContent documentContent,
                                                    ContentType contentType,
                                                    DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportProtocolV2PositiveDocument()
        {
        }

        public override string UserType { get { return "Уведомление о приеме в обработку"; } }
    }
}
