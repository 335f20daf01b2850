/*
 * SFR check protocol: a plain Document with XML content and a fixed user-facing name. Unlike its
 * PFR counterpart, it keeps no send time or affirmative flag, and its parameterless constructor is
 * private and reserved for NHibernate.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportProtocolCheckDocument : Document, ISfrReportProtocolCheckDocument
    {
        public SfrReportProtocolCheckDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime) : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private SfrReportProtocolCheckDocument()
        {
        }

        public override string UserType => "Протокол проверки";

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }
    }
}
