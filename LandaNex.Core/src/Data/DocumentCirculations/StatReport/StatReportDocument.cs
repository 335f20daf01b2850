/*
 * A stored XML statistical report that fills in its form name, GFV, file name, reporting period
 * and OKPO by parsing its own content. A new document gets its parser through the constructor and
 * parses through a callback handed to the base class. InitFields(IDataWithSize) first runs the
 * base initialization and then parses again with the strict parser taken from KEContainer. Both
 * paths use the static InitFields, so a failed parse surfaces as an exception such as
 * StatReportEmptyFileNameException.
 */
using System;
using System.Xml;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportDocument : Document, IStatReportDocument, IHasGfvDocument
    {
        public StatReportDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime, IStatReportDocumentParser parser)
            : base(dc, documentContent, (document, content) => InitFields(document, parser), creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportDocument() { }

        public override bool IsInitial { get { return true; } }
        public override string UserType { get { return "Отчет"; } }
        public string FormName { get; private set; }

        public DateTime BeginPeriod
        {
            // Dates pass through GetCorrectForDb when read. If no reporting period was parsed, the
            // backing fields stay at their current values, which is default(DateTime) on a new
            // object.
            get { return beginPeriod.GetCorrectForDb(); }
            private set { beginPeriod = value; }
        }

        public DateTime EndPeriod
        {
            get { return endPeriod.GetCorrectForDb(); }
            private set { endPeriod = value; }
        }

        [NotNull]
        public int Gfv { get; private set; }
        public string OKPO { get; private set; }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        protected override void InitFields(IDataWithSize data)
        {
            base.InitFields(data);
            InitFields(this, KEContainer.Instance.Get<IStrictStatReportDocumentParser>());
        }

        private static void InitFields(IDocument document, IStatReportDocumentParser parser)
        {
            // The callback must receive a StatReportDocument, or this cast throws
            // InvalidCastException.
            var statReport = (StatReportDocument)document;
            LandaNexStatDocument statReportDocument = parser.Parse(statReport);

            statReport.Gfv = statReportDocument.Gfv;
            // An empty parsed file name throws here, after Gfv has been set but before FormName,
            // the period and the OKPO, which leaves the document partly filled.
            statReport.SetFileName(GetFilename(statReportDocument));
            statReport.FormName = statReportDocument.ShortFormName;

            if(statReportDocument.ReportingPeriod != null)
            {
                statReport.BeginPeriod = statReportDocument.ReportingPeriod.Begin;
                statReport.EndPeriod = statReportDocument.ReportingPeriod.End;
            }

            statReport.OKPO = statReportDocument.Okpo;
        }

        private static string GetFilename(LandaNexStatDocument statReportDocument)
        {
            if(string.IsNullOrEmpty(statReportDocument.FileName))
                throw new StatReportEmptyFileNameException();
            return statReportDocument.FileName;
        }

        private DateTime beginPeriod;
        private DateTime endPeriod;

        /// <summary>
        /// Static Field descriptors naming the form-name and period properties, with the period
        /// ones typed as DateTime.
        /// </summary>
        public static readonly Field formNameField = new Field(typeof(StatReportDocument), "FormName");
        public static readonly Field beginPeriodField = new Field(typeof(StatReportDocument), "BeginPeriod", typeof(DateTime));
        public static readonly Field endPeriodField = new Field(typeof(StatReportDocument), "EndPeriod", typeof(DateTime));
    }

    /// <summary>
    /// Parse error thrown by GetFilename when the parsed file name is null or empty.
    /// </summary>
    internal class StatReportEmptyFileNameException : StatReportDocumentParseException
    {
        public StatReportEmptyFileNameException() : base("Не удалось сформировать имя файла.") { }
    }
}
