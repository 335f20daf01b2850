/*
 * A stored XML document holding a stat report's send-date confirmation; the status calculator maps
 * its presence to Sent.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportDateConfirmationDocument : Document
    {
        /// <summary>
        /// This constructor takes the content directly, while the other one takes a Guid-keyed
        /// content accessor instead.
        /// </summary>
        public StatReportDateConfirmationDocument([NotNull] IDC dc,
                                                  [NotNull] IDocumentContent documentContent,
                                                  DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public StatReportDateConfirmationDocument([NotNull] IDC dc,
                                                  IContentAccessor<Guid, IDocumentContent> documentContentAccessor,
                                                  DateTime creationTime)
            : base(dc, documentContentAccessor, creationTime)
        {
        }

        /// <summary>
        /// Parameterless constructor that lets NHibernate materialize stored rows; it is not meant
        /// for application code.
        /// </summary>
        [OnlyForNHibernate]
        private StatReportDateConfirmationDocument()
        {
        }

        /// <summary>
        /// The user-facing type label shown for this document.
        /// </summary>
        public override string UserType { get { return "Подтверждение даты отправки"; } }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }
    }
}
