/*
 * Check protocol stored as a protocol document with XML content: the constructor copies the
 * creation time into SendDateTime and fixes IsAffirmative to true. It is the only protocol type
 * shown here marked affirmative; the decline and refinement notices fix the flag to false.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportProtocolCheckDocument : Document, IPFRReportProtocolDocument
    {
        public PFRReportProtocolCheckDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
            SendDateTime = creationTime;
            IsAffirmative = true;
        }
        
        [OnlyForNHibernate]
        protected PFRReportProtocolCheckDocument()
        {
        }

        public override string UserType => "Протокол проверки";

        public DateTime SendDateTime { get; private set; }
        public bool IsAffirmative { get; private set; }

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.Xml;
    }
}
