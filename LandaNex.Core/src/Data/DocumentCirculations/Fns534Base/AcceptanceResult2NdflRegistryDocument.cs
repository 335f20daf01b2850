/*
 * Document typed as a 2-NDFL registry with a fixed Plain1251 content type; unlike
 * AcceptanceResult2NdflProtocolDocument it reads nothing from its content and carries no status.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class AcceptanceResult2NdflRegistryDocument : Document
    {
        public AcceptanceResult2NdflRegistryDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        protected override ContentType GetContentType()
        {
            return ContentType.Plain1251;
        }

        [OnlyForNHibernate]
        private AcceptanceResult2NdflRegistryDocument()
        {
        }

        public override string UserType => "Реестр сведений о доходах физических лиц";
    }
}
