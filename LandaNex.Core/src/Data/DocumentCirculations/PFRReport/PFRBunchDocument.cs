/*
 * Persisted bunch document whose descriptive fields (registration number, form name, reporting
 * period, correction and form types, bunch number, Gfv, INN, KPP, organization name) come either
 * from parsed content or from a FullBunchDescription. Parsing goes through the shared
 * IKELiteDocumentsCreator, which turns the content stream into a bunch model. The description path
 * instead looks up the form by Gfv and converts the correction type. The second and third
 * constructors hand the chosen initializer to the base Document as a callback, and the InitFields
 * override reuses the content path with no UPFR code.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using LandaNexDatePeriod = TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data.LandaNexDatePeriod;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PFRBunchDocument : Document, IPFRBunchDocument, IHasDecryptedContentSentSign, IHasGfvDocument, IInnKppProvider
    {
        public PFRBunchDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, creationTime)
        {
        }

        /// <summary>
        /// The UPFR code is captured by the callback and passed to the parser through
        /// LandaNexInputProperties; the InitFields path passes null instead.
        /// </summary>
        public PFRBunchDocument([NotNull] IDC pfrReportDC, [NotNull] IDocumentContent documentContent, DateTime creationTime, string upfrCode)
            : base(pfrReportDC, documentContent, (doc, content) => InitFieldsFromContent(doc, content, upfrCode), creationTime)
        {
        }

        /// <summary>
        /// Fields that InitFieldsFromDescription does not set keep their defaults, so a bunch built
        /// this way has BunchNumber 0 and null Inn, Kpp and OrgName.
        /// </summary>
        public PFRBunchDocument(IPFRReportDC pfrReportDC, FullBunchDescription fullBunchDescription, IDocumentContent documentContent, DateTime creationTime)
            : base(pfrReportDC, documentContent, (doc, content) => InitFieldsFromDescription(doc, fullBunchDescription), creationTime)
        {
        }

        public override bool IsInitial => true;

        public override string Description => string.Format("Пачка {0} (№{1})", FormName, BunchNumber);

        public override string UserType => "Пачка";

        public int Gfv { get; private set; }

        public string PfrRegistrationNumber { get; private set; }

        public string FormName { get; private set; }

        public string CorrectionType { get; private set; }

        /// <summary>
        /// Null unless both bounds were set by one of the initializers; a parsed or described
        /// period that is null leaves both bounds unset.
        /// </summary>
        public LandaNexDatePeriod ReportingPeriod
        {
            get
            {
                return endPeriod != null && beginPeriod != null
                           ? new LandaNexDatePeriod {Begin = beginPeriod.Value, End = endPeriod.Value}
                           : null;
            }
        }

        public string FormType { get; private set; }

        public int BunchNumber { get; private set; }

        [CanBeNull]
        public string Inn { get; private set; }

        [CanBeNull]
        public string Kpp { get; private set; }

        [CanBeNull]
        public string OrgName { get; private set; }

        /// <summary>
        /// Resolved from FormName on every read rather than stored, so it reflects whatever
        /// FormName the last initializer set.
        /// </summary>
        public PfrBunchType PfrBunchType => pfrBunchTypeResolver.GetPfrBunchType(FormName);

        /// <summary>
        /// Reparses the stored content with the given UPFR code and replaces only the file name;
        /// all other fields keep the values set earlier.
        /// </summary>
        public void SetFileNameWith(string upfrCode)
        {
            if (upfrCode == null)
                throw new ArgumentNullException("upfrCode");
            using (var stream = GetDocumentContent().GetData().GetStream())
            {
                var inputProperties = new LandaNexInputProperties().AddUpfrCode(upfrCode);
                var pfrDocument = landaNexDocumentsCreator.GetLandaNexPfrDocument(stream, inputProperties);
                SetFileName(pfrDocument.FileName);
            }
        }

        public bool HasDecryptedContentSent { get; set; }

        /// <summary>
        /// The file name extension decides first; the content is inspected only when that mapping
        /// gives Unknown, and detection then chooses between Xml and Plain866.
        /// </summary>
        protected override ContentType GetContentType()
        {
            var contentTypeFromFileName = ContentTypeConverter.GetContentTypeFromFilename(FileName);
            if (contentTypeFromFileName != ContentType.Unknown)
                return contentTypeFromFileName;

            var byteArraysToDetectContentTypeOn = this.GetContent();

            return byteArraysToDetectContentTypeOn
                .DetectContentType(
                    ContentType.Xml,
                    ContentType.Plain866);
        }

        /// <summary>
        /// The base initialization runs first, and the values parsed from the same data are written
        /// after it.
        /// </summary>
        protected override void InitFields(IDataWithSize data)
        {
            base.InitFields(data);
            InitFieldsFromContent(this, data, null);
        }

        /// <summary>
        /// Empty data returns at once and leaves every field at its default; otherwise the parsed
        /// model's values are copied field by field, and SetFileName receives the name the parser
        /// produced.
        /// </summary>
        private static void InitFieldsFromContent(IDocument document, IDataWithSize data, [CanBeNull] string upfrCode)
        {
            if (data.Size == 0)
                return;

            // Both callers pass this document or the one under construction; any other IDocument
            // would throw InvalidCastException.
            var pfrBunchDocument = (PFRBunchDocument)document;
            var inputProperties = new LandaNexInputProperties().AddUpfrCode(upfrCode);
            using (var stream = data.GetStream())
            {
                var landaNexPfrDocument = landaNexDocumentsCreator.GetLandaNexPfrDocument(stream, inputProperties);
                pfrBunchDocument.PfrRegistrationNumber = landaNexPfrDocument.RegNumber;
                pfrBunchDocument.FormName = landaNexPfrDocument.FormName;
                var reportingPeriod = landaNexPfrDocument.ReportingPeriod;
                if (reportingPeriod != null)
                {
                    pfrBunchDocument.beginPeriod = reportingPeriod.Begin;
                    pfrBunchDocument.endPeriod = reportingPeriod.End;
                }
                pfrBunchDocument.CorrectionType = landaNexPfrDocument.CorrectionType;
                pfrBunchDocument.FormType = landaNexPfrDocument.FormType;
                pfrBunchDocument.BunchNumber = landaNexPfrDocument.BunchNumber;
                pfrBunchDocument.SetFileName(landaNexPfrDocument.FileName);
                pfrBunchDocument.Gfv = landaNexPfrDocument.Gfv;
                pfrBunchDocument.Inn = landaNexPfrDocument.Inn;
                pfrBunchDocument.Kpp = landaNexPfrDocument.Kpp;
                pfrBunchDocument.OrgName = landaNexPfrDocument.OrgName;
            }
        }

        private static void InitFieldsFromDescription(IDocument document, [NotNull] FullBunchDescription fullBunchDescription)
        {
            if (fullBunchDescription == null)
                throw new ArgumentNullException("fullBunchDescription");
            var pfrBunchDocument = (PFRBunchDocument)document;
            pfrBunchDocument.PfrRegistrationNumber = fullBunchDescription.RegNumber;
            // FormName becomes the short name of the form that the form getter returns for the
            // Gfv, not a name carried in the description.
            pfrBunchDocument.FormName = landaNexFormGetter.GetFormForGFV(fullBunchDescription.Gfv).ShortName;
            var reportingPeriod = fullBunchDescription.ReportingPeriod;
            if (reportingPeriod != null)
            {
                pfrBunchDocument.beginPeriod = reportingPeriod.Begin;
                pfrBunchDocument.endPeriod = reportingPeriod.End;
            }
            // CorrectionType gets a fixed literal here, while FormType is derived from the
            // description's correction type through the converter.
            pfrBunchDocument.CorrectionType = "Не указан";
            pfrBunchDocument.FormType = pfrCorrectionTypeConverter.ToLandaNexCorrectionType(fullBunchDescription.CorrectionType);
            pfrBunchDocument.SetFileName(fullBunchDescription.FileName);
            pfrBunchDocument.Gfv = fullBunchDescription.Gfv;
        }

        /// <summary>
        /// Field descriptor that names the FormName property of this type, for code that refers to
        /// that property through a Field.
        /// </summary>
        public static readonly Field FormNameField = new Field(typeof(PFRBunchDocument), "FormName");

        [OnlyForNHibernate]
        protected PFRBunchDocument()
        {
        }

        /// <summary>
        /// The bounds are stored separately because ReportingPeriod needs both of them; a period
        /// object is built only when the property is read.
        /// </summary>
        private DateTime? beginPeriod;
        private DateTime? endPeriod;

        private static readonly PfrBunchTypeResolver pfrBunchTypeResolver = new PfrBunchTypeResolver();
        /// <summary>
        /// These are resolved once during type initialization, so KEContainer must be able to
        /// supply the services before the type is first used; a failure there leaves the type
        /// unusable.
        /// </summary>
        private static readonly IKELiteDocumentsCreator landaNexDocumentsCreator = KEContainer.Instance.Get<IKELiteDocumentsCreator>();
        private static readonly IKELiteFormGetter landaNexFormGetter = KEContainer.Instance.Get<IKELiteFormGetter>();
        private static readonly IPFRCorrectionTypeConverter pfrCorrectionTypeConverter = KEContainer.Instance.Get<IPFRCorrectionTypeConverter>();
    }
}
