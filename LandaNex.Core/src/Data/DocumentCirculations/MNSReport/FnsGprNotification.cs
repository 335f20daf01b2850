/*
 * MNS report document with XML content, typed as the GnivcReport notification document type. One
 * public constructor takes the content itself, and the other takes an accessor that supplies
 * content by Guid; both pass it straight to the base. The private constructor serves NHibernate.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
	public class FnsGprNotification : MNSReportDocument
	{
		public FnsGprNotification([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
			: base(dc, documentContent, creationTime)
		{
		}

		public FnsGprNotification([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
			: base(dc, contentAccessor, creationTime)
		{
		}

		[OnlyForNHibernate]
		private FnsGprNotification()
		{
		}

		public override string UserType
		{
			get { return "Уведомление об уточнении"; }
		}

		internal override DocumentType DocumentType()
		{
			return DCTypes.GnivcReport.DocumentTypes.Notification;
		}

		protected override ContentType GetContentType()
		{
			return ContentType.Xml;
		}
	}
}
