/*
 * Document kind for a report delivery acknowledgement that adds nothing to the base Document but a
 * fixed user-facing type name and an XML content type, plus a protected parameterless constructor
 * through which NHibernate creates it when loading.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportAcknowledgementDocumentV2 : Document
    {
        public PFRReportAcknowledgementDocumentV2([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        protected PFRReportAcknowledgementDocumentV2()
        {
        }

        public override string UserType => "Уведомление о доставке отчета";

        protected override ContentType GetContentType() => DocumentCirculations.ContentType.Xml;
    }
}
