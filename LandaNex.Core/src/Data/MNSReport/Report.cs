/*
 * Report document in the MNS circulation whose stored fields (inspection code, form name, INN,
 * KPP, reporting period, KND, document kind, taxpayer name, format version) come from parsing its
 * content as an FNS document. One static method fills them from two entry points: the constructors
 * pass a callback that asks the supplied IFormatsDocumentGetter for the parsed document, while the
 * InitFields override parses the data stream itself with the creator resolved from KEContainer.
 * The static Field objects name members, including private fields, by string, and INN and KPP are
 * reachable from outside only through IInnKppProvider.
 */
using JetBrains.Annotations;


using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public class Report : MNSReportDocument, IReport
    {
        [NotNull]
        private string inn;

        [CanBeNull]
        private string kpp;

        /// <summary>
        /// Both stay DateTime.MinValue until one of the InitFields paths runs; afterwards they hold
        /// the parsed period or today's date.
        /// </summary>
        private DateTime periodOtchStart = DateTime.MinValue;
        private DateTime periodOtchFinish = DateTime.MinValue;

        public Report([NotNull] IDC mnsReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime, IFormatsDocumentGetter formatsDocumentGetter)
            : base(mnsReportDC,
                   documentContent,
                   (doc, data) => InitFields(doc, data.Size, formatsDocumentGetter),
                   creationTime)
        {
        }

        public Report([NotNull] IDC mnsReportDC, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime, IFormatsDocumentGetter formatsDocumentGetter)
            : base(mnsReportDC,
                   contentAccessor,
                   (doc, data) => InitFields(doc, data.Size, formatsDocumentGetter),
                   creationTime)
        {
        }

        [OnlyForNHibernate]
        private Report()
        {
        }

        public override bool IsInitial => true;

        public const string UserTypeName = @"Отчет";

        [NotNull]
        public override string UserType => UserTypeName;

        public DateTime ReportingPeriodStart => periodOtchStart;

        public DateTime ReportingPeriodFinish => periodOtchFinish;

        [CanBeNull]
        public string FullName { get; private set; }

        [NotNull]
        public string IdPol { get; private set; }

        [CanBeNull]
        public string FormName { get; private set; }

        public long ContentLength
        {
            get
            {
                // Size of the stored content; when the content cannot be found, 0 is returned in
                // place of the exception.
                try
                {
                    return GetDocumentContent().GetData().Size;
                }
                catch (DocumentContentNotFoundException)
                {
                    return 0;
                }
            }
        }

        [CanBeNull]
        public string Knd { get; private set; }

        [NotNull]
        public int Gfv { get; private set; }

        [CanBeNull]
        public string PrizVidDok { get; private set; }

        /// <summary>
        /// Each Field names a member of Report by string; nameof keeps these names in step when a
        /// property or private field is renamed.
        /// </summary>
        public static readonly Field idPolField = new Field(typeof(Report), nameof(IdPol));
        public static readonly Field formNameField = new Field(typeof(Report), nameof(FormName));
        public static readonly Field innField = new Field(typeof(Report), nameof(inn));
        public static readonly Field kppField = new Field(typeof(Report), nameof(kpp));
        public static readonly Field contentLengthField = new Field(typeof(Report), nameof(ContentLength), typeof(int));
        public static readonly Field periodOtchStartField = new Field(typeof(Report), nameof(periodOtchStart), typeof(DateTime));
        public static readonly Field periodOtchFinishField = new Field(typeof(Report), nameof(periodOtchFinish), typeof(DateTime));
        public static readonly Field kndField = new Field(typeof(Report), nameof(Knd));
        public static readonly Field prizVidDocField = new Field(typeof(Report), nameof(PrizVidDok));
        public static readonly Field fullNameField = new Field(typeof(Report), nameof(FullName));
        /// <summary>
        /// A member path through the dc reference to its Id, not a member of Report itself.
        /// </summary>
        internal static readonly Field DCIdField = new Field(typeof(Report), $"dc.{nameof(Id)}");
        /// <summary>
        /// Resolved from the container once, when the Report type is initialized, and shared by
        /// every instance.
        /// </summary>
        private static readonly IKELiteDocumentsCreator landaNexDocumentsCreator = KEContainer.Instance.Get<IKELiteDocumentsCreator>();

        [CanBeNull]
        public string FormNameFromKnd
        {
            get
            {
                // When the KND mapping yields an empty string, the parsed FormName is used
                // instead; any other result, null included, is returned as is.
                var formName = FormKndMapping.Instance.FindFormName(Knd);
                return formName != string.Empty
                    ? formName
                    : FormName;
            }
        }

        /// <summary>
        /// Explicit implementations: INN and KPP are visible only through an IInnKppProvider
        /// reference.
        /// </summary>
        string IInnKppProvider.Inn => inn;

        string IInnKppProvider.Kpp => kpp;

        internal override DocumentType DocumentType()
        {
            return MNSReportDC.DocumentTypes.Report;
        }

        protected override ContentType GetContentType()
        {
            // Only an Xml result is kept; every other type derived from the file name, including
            // Unknown, becomes Plain866.
            var res = ContentTypeConverter.GetContentTypeFromFilename(FileName);
            return res != ContentType.Xml
                       ? ContentType.Plain866
                       : res;
        }

        protected override void InitFields(IDataWithSize data)
        {
            // The base runs first, then the stream is parsed and the fields overwritten from the
            // result; the using block disposes the stream even when parsing throws.
            base.InitFields(data);
            using (var stream = data.GetStream())
            {
                var doc = landaNexDocumentsCreator.GetLandaNexFnsDocument(stream, new LandaNexInputProperties());
                InitFields(this, doc, data.Size);
            }
        }

        private static void InitFields(IDocument document, long contentLength, IFormatsDocumentGetter formatsDocumentGetter)
        {
            var report = (Report)document;
            // The getter must return a LandaNexFnsDocument for a report. Anything else throws
            // InvalidCastException.
            var fnsDocument = (LandaNexFnsDocument)formatsDocumentGetter.Get(report, false);
            InitFields(report, fnsDocument, contentLength);
        }

        private static void InitFields(Report report, LandaNexFnsDocument fnsDocument, long contentLength)
        {
            report.Gfv = fnsDocument.Gfv;
            report.IdPol = fnsDocument.IfnsCode;
            report.FormName = fnsDocument.GetFormName();
            // Without a reporting period in the parsed document, both ends fall back to
            // DateTime.Today, so the period becomes a single day.
            report.periodOtchStart = fnsDocument.ReportingPeriod != null ? fnsDocument.ReportingPeriod.Begin : DateTime.Today;
            report.periodOtchFinish = fnsDocument.ReportingPeriod != null ? fnsDocument.ReportingPeriod.End : DateTime.Today;
            // The parsed document must carry a TaxPayer; its name, INN and KPP are copied as
            // given.
            report.FullName = fnsDocument.TaxPayer.FullName;
            report.inn = fnsDocument.TaxPayer.Inn;
            report.kpp = fnsDocument.TaxPayer.Kpp;
            report.Knd = fnsDocument.Knd;
            report.PrizVidDok = fnsDocument.PrizVidDoc;
            report.ContentType = ContentType.Unknown;
        }
    }
}
