/*
 * Serves as the base for report protocol documents. It adds a result Status that subclasses
 * assign, and it works out the content type by inspecting the document's own content. The
 * candidate types XML, Windows-1251 plain text and CP866 plain text are passed in that order to
 * DetectContentType.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public abstract class ProtocolBase : MNSReportDocument, IProtocol
    {
        internal ProtocolBase([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        internal ProtocolBase([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        protected ProtocolBase()
        {
        }

        /// <summary>
        /// Only subclasses can assign it; nothing here sets it, so it keeps its default until they
        /// do.
        /// </summary>
        public ProtocolResult Status { get; protected set; }

        protected override ContentType GetContentType()
        {
            // Reads the full content through GetContent, but Document's ContentType getter caches
            // the result, so detection normally runs once per instance.
            return this.GetContent().DetectContentType(ContentType.Xml, ContentType.Plain1251, ContentType.Plain866);
        }
    }
}
