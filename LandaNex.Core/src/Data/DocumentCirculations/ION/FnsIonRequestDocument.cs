/*
 * The initial request document of an ION circulation, stored as XML, whose properties are copied
 * from an IFnsIonRequestParser result. Two paths fill them. The public constructor gives the base
 * class a callback that parses the document itself with the supplied parser. The
 * InitFields(IDataWithSize) override parses raw data with the parser resolved statically from
 * KEContainer. Both paths end in the same static InitFields, which copies every value.
 * SenderInnKpp is set during that copy, and if it is still null it is parsed lazily from the
 * stored content on first read.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	public class FnsIonRequestDocument : Document, IFnsIonRequestDocument
	{
		/// <summary>
		/// The callback ignores its content argument and uses the parser passed to this
		/// constructor, not the static one.
		/// </summary>
		public FnsIonRequestDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime, [NotNull] IFnsIonRequestParser fnsIonRequestParser)
			: base(dc, documentContent, (doc, content) => InitFields(doc, fnsIonRequestParser), creationTime)
		{
		}

		[OnlyForNHibernate]
		private FnsIonRequestDocument()
		{
		}

		public override bool IsInitial { get { return true; } }
		
		protected override string GetSpecificFileName()
		{
			return new FnsIonFileNameProvider(this).GetFilename();
		}

		public override string UserType
		{
			get { return "Запрос"; }
		}

		public InnKpp SenderInnKpp
		{
			// When senderInnKpp is null, the stored content is parsed again in full through the
			// static parser, and the result is cached in the field for later reads.
			get { return senderInnKpp ?? (senderInnKpp = fnsIonRequestParser.Parse(GetDocumentContent().GetData()).SenderInnKpp); }
		}
			
		public string Inn { get; private set; }
		
		public string Kpp { get; private set; }
		
		public string IfnsCode { get; private set; }
		
		public string FileId { get; private set; }
		
		public DateTime BeginPeriod { get; private set; }
		
		public DateTime EndPeriod { get; private set; }
		
		public string OrganizationTitle { get; private set; }
		
		public string ResponseFormat { get; private set; }
		
		public int ServiceId { get; private set; }
		
		public string ServiceDescription { get; private set; }
        
		public DateTime RequestDate { get; private set; }
        
        [NotNull]
        public int Gfv { get; private set; }
		/// <summary>
		/// Static descriptors for Inn, Kpp, ServiceId, IfnsCode and the two period properties; the
		/// period properties are declared with type DateTime.
		/// </summary>
		public static readonly Field InnField = new Field(typeof (FnsIonRequestDocument), "Inn");
		public static readonly Field KppField = new Field(typeof (FnsIonRequestDocument), "Kpp");
		public static readonly Field ServiceIdField = new Field(typeof (FnsIonRequestDocument), "ServiceId");
		public static readonly Field BeginPeriodField = new Field(typeof (FnsIonRequestDocument), "BeginPeriod", typeof(DateTime));
		public static readonly Field EndPeriodField = new Field(typeof (FnsIonRequestDocument), "EndPeriod", typeof(DateTime));
		public static readonly Field IfnsCodeField = new Field(typeof (FnsIonRequestDocument), "IfnsCode");

		protected override ContentType GetContentType()
		{
			return ContentType.Xml;
		}

		protected override void InitFields(IDataWithSize data)
		{
			base.InitFields(data);
			InitFields(this, fnsIonRequestParser.Parse(data));
		}

        private static void InitFields(IDocument document, [NotNull] IFnsIonRequestParser fnsIonRequestParser)
        {
            var requestDocument = (FnsIonRequestDocument)document;
            InitFields(requestDocument, fnsIonRequestParser.Parse(requestDocument));
        }

		private static void InitFields([NotNull] FnsIonRequestDocument requestDocument, [NotNull] FnsIonRequestParseResult requestParseResult)
		{
			if (requestDocument == null)
				throw new ArgumentNullException("requestDocument");
			if (requestParseResult == null)
				throw new ArgumentNullException("requestParseResult");

            requestDocument.Gfv = requestParseResult.Gfv;
			requestDocument.RequestDate = requestParseResult.CreateDate;
			// Inn and Kpp take the taxpayer's values, while senderInnKpp below takes the sender's;
			// FnsIonDC reports the sender's values.
			requestDocument.Inn = requestParseResult.TaxPayerInnKpp.Inn;
			requestDocument.Kpp = requestParseResult.TaxPayerInnKpp.Kpp;
			requestDocument.IfnsCode = requestParseResult.IfnsCode;
			requestDocument.FileId = requestParseResult.FileId;
			// The period bounds pass through GetCorrectForDb before they are stored, unlike
			// RequestDate, which is copied exactly as parsed.
			requestDocument.BeginPeriod = requestParseResult.BeginPeriod.GetCorrectForDb();
			requestDocument.EndPeriod = requestParseResult.EndPeriod.GetCorrectForDb();
			requestDocument.OrganizationTitle = requestParseResult.OrganizationTitle;
			requestDocument.ResponseFormat = requestParseResult.ResponseFormat;
			requestDocument.ServiceId = requestParseResult.ServiceId;
			requestDocument.ServiceDescription = requestParseResult.ServiceDescription;
			requestDocument.senderInnKpp = requestParseResult.SenderInnKpp;
		}

		private static readonly IFnsIonRequestParser fnsIonRequestParser = KEContainer.Instance.Get<IFnsIonRequestParser>();
		private InnKpp senderInnKpp;
	}
}
