/*
 * A stored V1 acceptance protocol for a stat report, with its content type supplied by the caller.
 * StatReportDC counts it among V1 protocols and the status calculator maps it to ProtocolSuccess.
 * It is not an error protocol.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProtocolPositiveDocument : DocumentWithAssignedContentType
    {
        public StatReportProtocolPositiveDocument([NotNull] IDC dc,
                                                  [NotNull] IDocumentContent documentContent,
                                                  ContentType contentType,
                                                  DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
        }
        
        [OnlyForNHibernate]
        private StatReportProtocolPositiveDocument()
        {
        }

        public override string UserType { get { return "Уведомление о приеме"; } }
    }
}
