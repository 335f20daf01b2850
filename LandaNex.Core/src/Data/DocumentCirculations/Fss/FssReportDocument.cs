/*
 * The FSS report itself: the initial document of its circulation, typed as XML. Its period,
 * registration numbers, correction number, form version and form name are parsed from its content.
 * The constructor hands the base class an initializer that reads the content through the supplied
 * document creator and fills these fields. The numbers and the end of the period later feed
 * GetActualRegNumber and the report filename generator.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

    public class FssReportDocument : Document, IFssReportDocument, IHasGfvDocument
    {
        public FssReportDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime, [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
            : base(dc, documentContent, (document, data) => InitializeFields((FssReportDocument)document, data, landaNexDocumentsCreator), creationTime)
        {
        }

        [OnlyForNHibernate]
        private FssReportDocument()
        {
        }

        public override bool IsInitial { get { return true; } }
        public override string UserType { get { return "Отчет"; } }

        /// <summary>
        /// Both period bounds stay at the minimal database date when the parsed report has no
        /// reporting period.
        /// </summary>
        public DateTime BeginPeriod { get; private set; } = DateTimeConstant.MinimalDBDateTime;
        public DateTime EndPeriod { get; private set; } = DateTimeConstant.MinimalDBDateTime;

        public string RegNumber { get; private set; }
        public string DopNumber { get; private set; }
        public string SubordinateCode { get; private set; }
        public string NumCorr { get; private set; }
        /// <summary>
        /// Unlike the parsed fields, ReportId has a public setter; when it is non-empty the
        /// filename generator uses it as the saved file name.
        /// </summary>
        public string ReportId { get; set; }
        public string FormName { get; private set; }
        public int Gfv { get; private set; }

        /// <summary>
        /// Resolved once from the container when the type is first used, and shared by all
        /// instances.
        /// </summary>
        private static readonly IDateTimeFixer dateTimeFixer = KEContainer.Instance.Get<IDateTimeFixer>();

        /// <summary>
        /// An additional number, when present, takes precedence over the registration number.
        /// </summary>
        public string GetActualRegNumber()
        {
            if(string.IsNullOrEmpty(DopNumber))
                return RegNumber;
            return DopNumber;
        }

        protected override ContentType GetContentType()
        {
            return DocumentCirculations.ContentType.Xml;
        }

        /// <summary>
        /// The content stream is disposed before any field is set. Period dates pass through the
        /// date fixer so they fit the database's date range.
        /// </summary>
        private static void InitializeFields(FssReportDocument fssReportDocument, IData data, IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            LandaNexFssDocument fssDocument;
            using(var stream = data.GetStream())
            {
                fssDocument = landaNexDocumentsCreator.GetLandaNexFssDocument(stream, new LandaNexInputProperties());
            }
            if(fssDocument.ReportingPeriod != null)
            {
                fssReportDocument.BeginPeriod = dateTimeFixer.GetCorrectForDB(fssDocument.ReportingPeriod.Begin);
                fssReportDocument.EndPeriod = dateTimeFixer.GetCorrectForDB(fssDocument.ReportingPeriod.End);
            }
            fssReportDocument.RegNumber = fssDocument.RegNum;
            fssReportDocument.DopNumber = fssDocument.DopNum;
            fssReportDocument.SubordinateCode = fssDocument.KpsNum;
            fssReportDocument.NumCorr = fssDocument.NumCorr;
            fssReportDocument.Gfv = fssDocument.Gfv;
            fssReportDocument.FormName = GetFormName(fssDocument);
        }

        /// <summary>
        /// The short form name wins whenever it is non-empty.
        /// </summary>
        private static string GetFormName(LandaNexFssDocument parsedFormatsDocument)
        {
            if(!string.IsNullOrEmpty(parsedFormatsDocument.ShortFormName))
                return parsedFormatsDocument.ShortFormName;
            return parsedFormatsDocument.FormName;
        }
    }
}
