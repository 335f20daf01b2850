/*
 * Represents the initial submission document of a circulation. Its Inn, Kpp, Gfv, Knd, reporting
 * period, form name, IfnsCode and taxpayer name are filled from the parsed formalized XML through
 * a callback passed to the Document base constructor. The two public constructors differ only in
 * what gets parsed: the getter either parses this document itself or parses a supplied
 * IDocumentProxy, and both paths end in InitFieldsInternal. The static Field descriptors name the
 * properties as strings.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents
{
    public class Fns534SubmissionDocument : Document, IFns534SubmissionDocument
    {
        public Fns534SubmissionDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime, [NotNull] IFormatsDocumentGetter formatsDocumentGetter)
            : base(dc, documentContent, (doc, data) => InitFields(doc, formatsDocumentGetter), creationTime)
        {
        }

        public Fns534SubmissionDocument([NotNull] IFns534SubmissionDC dc, [NotNull] IDocumentContent documentContent, [NotNull] IDocumentProxy documentProxy, DateTime creationTime, [NotNull] IFormatsDocumentGetter formatsDocumentGetter)
            : base(dc, documentContent, (doc, data) => InitFields(doc, documentProxy, formatsDocumentGetter), creationTime)
        {
        }

        [OnlyForNHibernate]
        private Fns534SubmissionDocument()
        {
        }

        public override string UserType
        {
            get { return "Представление"; }
        }

        public override bool IsInitial
        {
            get { return true; }
        }

        public string Inn { get; private set; }
        public string Kpp { get; private set; }
        public int Gfv { get; private set; }
        /// <summary>
        /// Unlike Inn, Kpp, Gfv and Knd, these setters are public, so values copied from the parsed
        /// document can be overwritten later.
        /// </summary>
        public string FormName { get; set; }
        public DateTime ReportingPeriodStart { get; set; }
        public DateTime ReportingPeriodFinish { get; set; }
        public string PrizVidDok { get; set; }
        public string IfnsCode { get; set; }
        public string Knd { get; private set; }
        public string TaxPayerFullName { get; set; }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        private static void InitFields(IDocument document, IDocumentProxy documentProxy, IFormatsDocumentGetter formatsDocumentGetter)
        {
            // The casts throw InvalidCastException if the callback runs on another document type
            // or the parser returns something other than a LandaNexFnsDocument.
            var submissionDocument = (Fns534SubmissionDocument)document;
            // Get receives only the proxy here, unlike the other overload, which passes the
            // document and false.
            var parsedFormatsDocument = (LandaNexFnsDocument)formatsDocumentGetter.Get(documentProxy);
            InitFieldsInternal(submissionDocument, parsedFormatsDocument);
        }

        private static void InitFields(IDocument document, IFormatsDocumentGetter formatsDocumentGetter)
        {
            var submissionDocument = (Fns534SubmissionDocument)document;
            var parsedFormatsDocument = (LandaNexFnsDocument)formatsDocumentGetter.Get(submissionDocument, false);
            InitFieldsInternal(submissionDocument, parsedFormatsDocument);
        }

        private static void InitFieldsInternal(Fns534SubmissionDocument submissionDocument, LandaNexFnsDocument parsedFormatsDocument)
        {
            // Gfv and IfnsCode are copied as they are, while FormName comes from GetFormName on
            // the parsed document.
            submissionDocument.Gfv = parsedFormatsDocument.Gfv;
            submissionDocument.IfnsCode = parsedFormatsDocument.IfnsCode;
            submissionDocument.FormName = parsedFormatsDocument.GetFormName();

            // Without a reporting period, both dates become DateTime.Today, which is the local
            // date at midnight, so start and finish are equal.
            var period = parsedFormatsDocument.ReportingPeriod;
            if (period != null)
            {
                submissionDocument.ReportingPeriodStart = period.Begin;
                submissionDocument.ReportingPeriodFinish = period.End;
            }
            else
            {
                submissionDocument.ReportingPeriodFinish = submissionDocument.ReportingPeriodStart = DateTime.Today;
            }
            // The file name comes from the parsed document's AdditionalProperties, not from any
            // constructor argument.
            submissionDocument.SetFileName(parsedFormatsDocument.AdditionalProperties.Filename);
            submissionDocument.Inn = parsedFormatsDocument.TaxPayer.Inn;
            submissionDocument.Kpp = parsedFormatsDocument.TaxPayer.Kpp;
            submissionDocument.Knd = parsedFormatsDocument.Knd;
            submissionDocument.PrizVidDok = parsedFormatsDocument.PrizVidDoc;
            submissionDocument.TaxPayerFullName = parsedFormatsDocument.TaxPayer.FullName;
            submissionDocument.ContentType = ContentType.Xml;
        }

        /// <summary>
        /// The second argument is the property name as a string, so it has to be updated by hand
        /// when a property is renamed.
        /// </summary>
        public static readonly Field InnField = new Field(typeof(Fns534SubmissionDocument), "Inn");
        public static readonly Field KppField = new Field(typeof(Fns534SubmissionDocument), "Kpp");
        public static readonly Field KndField = new Field(typeof(Fns534SubmissionDocument), "Knd");
        public static readonly Field IfnsCodeField = new Field(typeof(Fns534SubmissionDocument), "IfnsCode");
        /// <summary>
        /// The date fields also pass typeof(DateTime); the string fields omit a type.
        /// </summary>
        public static readonly Field ReportingPeriodStartField = new Field(typeof(Fns534SubmissionDocument), "ReportingPeriodStart", typeof(DateTime));
        public static readonly Field ReportingPeriodFinishField = new Field(typeof(Fns534SubmissionDocument), "ReportingPeriodFinish", typeof(DateTime));
        /// <summary>
        /// The field variable is named PrizVidDoc, while the property it names is PrizVidDok.
        /// </summary>
        public static readonly Field PrizVidDocField = new Field(typeof(Fns534SubmissionDocument), "PrizVidDok");
    }
}
