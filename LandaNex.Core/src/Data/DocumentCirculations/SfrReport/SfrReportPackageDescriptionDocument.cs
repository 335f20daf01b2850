/*
 * Package contents listing attached to an SFR report circulation as XML. Overriding IsVisible to
 * false hides it wherever document visibility is checked, though it is stored like any other
 * document.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportPackageDescriptionDocument : Document, ISfrReportPackageDescriptionDocument
    {
        public SfrReportPackageDescriptionDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime) : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private SfrReportPackageDescriptionDocument()
        {
        }

        public override string UserType => "Опись содержания пакета";

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }

        public override bool IsVisible => false;
    }
}
