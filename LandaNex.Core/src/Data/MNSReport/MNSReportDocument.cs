/*
 * Abstract base for documents of the MNS report circulation: every constructor forwards its
 * arguments unchanged to Document, and each subclass names its own type by returning an entry of
 * MNSReportDC.DocumentTypes. Where a constructor takes an initFields callback, it is handed to the
 * base together with the data or content, so a subclass can fill its parsed fields from there.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public abstract class MNSReportDocument : Document
    {
        /// <summary>
        /// Subclasses answer with their own entry from the circulation's DocumentTypes.
        /// </summary>
        internal abstract DocumentType DocumentType();

        protected MNSReportDocument([NotNull] IDC dc, Guid id, [NotNull] IDataWithSize data, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime)
            : base(dc, id, data, initFields, creationTime)
        {
        }

        protected MNSReportDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        protected MNSReportDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime)
            : base(dc, documentContent, initFields, creationTime)
        {
        }

        protected MNSReportDocument([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime)
            : base(dc, contentAccessor, initFields, creationTime)
        {
        }

        protected MNSReportDocument([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        protected MNSReportDocument()
        {
        }

        /// <summary>
        /// Casts the inherited DC, so a document attached to a circulation of any other type throws
        /// InvalidCastException here.
        /// </summary>
        public MNSReportDC MNSReportDC => (MNSReportDC)DC;
    }
}
