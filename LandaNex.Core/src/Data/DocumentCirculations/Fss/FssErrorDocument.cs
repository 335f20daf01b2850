/*
 * Document of an FSS circulation that users see as an error message; its content type is always
 * XML. The public constructor requires a circulation and content, and the private parameterless
 * one is marked for NHibernate only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class FssErrorDocument : Document
    {
        public FssErrorDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        [OnlyForNHibernate]
        private FssErrorDocument()
        {
        }

        public override string UserType { get { return "Сообщение об ошибке"; } }

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }
    }
}
