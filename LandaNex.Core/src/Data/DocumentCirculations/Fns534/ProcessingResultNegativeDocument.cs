/*
 * A circulation document whose content type is always XML and whose user-facing type name is the
 * fixed text in UserType. Both public constructors pass the circulation, the content and the
 * creation time to Document. The content is given either directly or through a content accessor
 * keyed by Guid.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class ProcessingResultNegativeDocument : Document
    {
        public ProcessingResultNegativeDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public ProcessingResultNegativeDocument(IDC dc, IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
        }

        /// <summary>
        /// NHibernate needs a parameterless constructor to create instances when loading them. This
        /// one sets nothing itself.
        /// </summary>
        [OnlyForNHibernate]
        private ProcessingResultNegativeDocument()
        {
        }


        public override string UserType
        {
            get { return "Уведомление об уточнении"; }
        }

        protected override ContentType GetContentType()
        {
            return Data.DocumentCirculations.ContentType.Xml;
        }
    }
}
