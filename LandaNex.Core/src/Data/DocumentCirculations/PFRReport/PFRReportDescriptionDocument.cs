/*
 * Stores the report description as an XML document under the fixed file name description.xml,
 * marked as neither visible nor printable.
 */
#region
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
#endregion

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRReportDescriptionDocument : Document, IPFRReportDescriptionDocument
    {
        [OnlyForNHibernate]
        protected PFRReportDescriptionDocument()
        {
        }

        public PFRReportDescriptionDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, System.DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime, "description.xml")
        {
        }

        public bool HasDecryptedContentSent { get; set; }

        public override string UserType => "Описание сведений";

        public override bool IsVisible => false;

        public override bool IsPrintable => false;

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }
    }
}
