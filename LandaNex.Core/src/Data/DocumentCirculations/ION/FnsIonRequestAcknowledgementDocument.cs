/*
 * An acknowledgement document of an ION circulation with a fixed XML content type, which keeps
 * only the receipt time taken from its content.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	/// <summary>
	/// Квитанция о приеме запроса
	/// </summary>
    public class FnsIonRequestAcknowledgementDocument : Document, IFnsIonRequestAcknowledgementDocument
	{
        public FnsIonRequestAcknowledgementDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
			: base(dc, documentContent, creationTime, null)
		{
		}

        [OnlyForNHibernate]
        private FnsIonRequestAcknowledgementDocument()
		{
        }

		protected override ContentType GetContentType()
		{
			return ContentType.Xml;
		}

		public override string UserType
		{
            get { return "Квитанция о приеме"; }
		}

		public DateTime ReceiveDateTime { get; private set; }

		protected override string GetSpecificFileName()
		{
            return new FnsIonFileNameProvider(this).GetFilename();
		}

		/// <summary>
		/// Runs the base initialization first, then deserializes the same data with
		/// FnsIonRequestAcknowledgementSerializer and copies ReceiptDateTime into ReceiveDateTime.
		/// The file name, organization and inspection elements are read but not kept.
		/// </summary>
		protected override void InitFields(IDataWithSize data)
		{
			base.InitFields(data);
            FnsIonRequestAcknowledgement requestAcknowledgement = new FnsIonRequestAcknowledgementSerializer().DeSerialize(data);
            ReceiveDateTime = requestAcknowledgement.ReceiptDateTime;
		}
	}
}
