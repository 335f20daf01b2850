/*
 * Hidden, non-printable XML document that holds a PFR letter description. Field initialization
 * runs the base step first and then deserializes the content to take the send time from it. Like
 * the acknowledgement document, it exposes a settable flag recording that the decrypted content
 * was sent.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public class PfrLetterDescriptionDocument : Document, IHasDecryptedContentSentSign
	{
		public PfrLetterDescriptionDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
			: base(dc, documentContent, creationTime)
		{
		}

		[OnlyForNHibernate]
		private PfrLetterDescriptionDocument()
		{
		}

		public override string UserType
		{
			get { return "Описание письма"; }
		}

		public override bool IsVisible
		{
			// Both overrides return false unconditionally.
			get { return false; }
		}

		public override bool IsPrintable
		{
			get { return false; }
		}

		public bool HasDecryptedContentSent { get; set; }

		public DateTime SendDateTime { get; private set; }

		protected override ContentType GetContentType()
		{
			return ContentType.Xml;
		}

		protected override void InitFields([NotNull] IDataWithSize data)
		{
			base.InitFields(data);
			PfrLetterDescription acknowledgement = new PfrLetterDescriptionSerializer().DeSerialize(data);
			// The local named acknowledgement holds the deserialized description; only
			// SendDateTime is copied from it.
			SendDateTime = acknowledgement.SendDateTime;
		}
	}
}
