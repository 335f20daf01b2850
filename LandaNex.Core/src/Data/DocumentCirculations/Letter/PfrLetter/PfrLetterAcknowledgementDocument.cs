/*
 * XML document that holds a PFR letter acknowledgement. When fields are initialized from content,
 * the base initialization runs first, and then the XML is deserialized to take the receive time
 * from it. Through IHasDecryptedContentSentSign it also carries a settable flag recording that the
 * decrypted content was sent.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public class PfrLetterAcknowledgementDocument : Document, IHasDecryptedContentSentSign
	{
		public PfrLetterAcknowledgementDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
			: base(dc, documentContent, creationTime)
		{
		}

		[OnlyForNHibernate]
		private PfrLetterAcknowledgementDocument()
		{
		}

		public override string UserType
		{
			get { return "Подтверждение получения письма"; }
		}

		public bool HasDecryptedContentSent { get; set; }

		public DateTime ReceiveDateTime { get; private set; }

		protected override ContentType GetContentType()
		{
			return ContentType.Xml;
		}

		protected override void InitFields([NotNull] IDataWithSize data)
		{
			base.InitFields(data);
			// A fresh serializer is created for each initialization.
			PfrLetterAcknowledgement acknowledgement = new PfrLetterAcknowledgementSerializer().DeSerialize(data);
			// Only ReceiveDateTime is kept from the deserialized acknowledgement.
			ReceiveDateTime = acknowledgement.ReceiveDateTime;
		}
	}
}
