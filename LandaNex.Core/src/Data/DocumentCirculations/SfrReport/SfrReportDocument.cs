/*
 * The initial document of a report circulation: its fields are filled in by parsing the content
 * stream with a shared LandaNex document creator. Both the constructor and UpdateContent run the
 * same static InitFieldsFromContent. That routine copies registration number, form name, Gfv, INN,
 * KPP, correction type and reporting period onto the document. It overwrites the file name with
 * the parser's corrected one and hands the parsed result to the section manager.
 * SetCorrectedFilename re-parses the current content only to rename the file, and unlike the
 * initial parse it insists on a UPFR code. The content type is taken from the file name, with
 * content sniffing as the fallback.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport
{
    public class SfrReportDocument : Document, ISfrReportDocument
    {
        [OnlyForNHibernate]
        protected SfrReportDocument() { }

        /// <summary>
        /// The lambda captures sfrSectionManager so that the static InitFieldsFromContent, which
        /// needs it as a third argument, fits the two-argument initialiser callback that the base
        /// constructor accepts.
        /// </summary>
        public SfrReportDocument([NotNull] IDC sfrReportDC, [NotNull] IDocumentContent documentContent, [NotNull] ISfrSectionManager sfrSectionManager, System.DateTime creationTime)
            : base
                (
                sfrReportDC,
                documentContent,
                (doc, data) => InitFieldsFromContent(doc, data, sfrSectionManager),
                creationTime
                )
        {
        }

        public override bool IsInitial { get { return true; } }

        public override string UserType { get { return "Отчет"; } }
        public IList<SfrSectionInfo> SfrSectionInfos { get; private set; } = new List<SfrSectionInfo>();
        public int Gfv { get; private set; }
        public string SfrRegistrationNumber { get; private set; }
        public string FormName { get; private set; }
        public string Inn { get; private set; }
        public string Kpp { get; private set; }
        public string CorrectionType { get; private set; }
        public DateTime? AccountingPeriodBegin { get; private set; }
        public DateTime? AccountingPeriodEnd { get; private set; }

        /// <summary>
        /// A field descriptor that refers to the SfrRegistrationNumber property by its name string,
        /// so renaming the property requires changing this string too.
        /// </summary>
        public static readonly Field PfrRegistrationNumberField = new Field(typeof(SfrReportDocument), "SfrRegistrationNumber", typeof(string));

        /// <summary>
        /// Resolved from the container once, when the type is first initialised, and shared by
        /// every instance and by the static parse routine.
        /// </summary>
        private static readonly IKELiteDocumentsCreator landaNexDocumentsCreator = KEContainer.Instance.Get<IKELiteDocumentsCreator>();

        public void UpdateContent(IDocumentContent newDocumentContent, ISfrSectionManager sectionManager)
        {
            if(newDocumentContent == null)
                throw new ArgumentNullException("newDocumentContent");
            if (sectionManager == null)
                throw new ArgumentNullException("sectionManager");

            // The new content must carry the same id as this document; a different id is rejected
            // before any state is touched.
            if(id != newDocumentContent.Id)
                throw new ArgumentException("Не совпадают идентификаторы документа и описателя содержимого");
            var accessor = ContentAccessorsFactory.CreateDocumentContentAccessor(newDocumentContent.Id, newDocumentContent);
            // The accessor is replaced before the content is read, so the document keeps the new
            // content source even if parsing below throws.
            DocumentContentAccessor = accessor;
            var content = accessor.Get();
            id = content.Id;
            // Re-parsing overwrites every scalar field and the file name; the section manager is
            // called again with this document.
            InitFieldsFromContent(this, content.GetData(), sectionManager);
        }

        public void SetCorrectedFilename()
        {
            using (var stream = GetDocumentContent().GetData().GetStream())
            {
                var organzation = ((ISfrReportDC)DC).Organization;
                // Unlike the initial parse, renaming requires a UPFR code: a missing organisation
                // or an empty code raises ApplicationException, and the stream is still disposed
                // by the using block.
                if(organzation == null || string.IsNullOrEmpty(organzation.UpfrCode))
                    throw new ApplicationException("У организации не задан код УПФР");
                var sfrDocument = landaNexDocumentsCreator.GetLandaNexSfrDocument(stream, new LandaNexInputProperties().AddUpfrCode(organzation.UpfrCode));
                SetFileName(sfrDocument.CorrectFileName);
            }
        }

        protected override ContentType GetContentType()
        {
            ContentType contentType = ContentTypeConverter.GetContentTypeFromFilename(FileName);
            // A recognised file name decides the type. Only when it gives Unknown is the content
            // itself examined, choosing between XML and CP866 plain text.
            return contentType == ContentType.Unknown
                ? DocumentExtensions.GetContent(this).DetectContentType(ContentType.Xml, ContentType.Plain866)
                : contentType;
        }

        protected override void InitFields(IDataWithSize data)
        {
            throw new NotImplementedException("SfrReportDocument.InitFields");
        }

        private static void InitFieldsFromContent(IDocument document, IDataWithSize data, ISfrSectionManager sectionManager)
        {
            // Empty content leaves every field at its default: Gfv 0, strings and dates null, and
            // the section list empty.
            if(data.Size == 0)
                return;
            // The callback is only ever given this class, so the cast throws InvalidCastException
            // if any other document type reaches it.
            var sfrDocument = (SfrReportDocument)document;
            using (var stream = data.GetStream())
            {

                var organzation = ((ISfrReportDC)document.DC).Organization;
                var inputProperties = new LandaNexInputProperties();
                // Without an organisation the parser gets properties with no UPFR code; with one,
                // its code is added as is, even if empty.
                if (organzation != null)
                    inputProperties = inputProperties.AddUpfrCode(organzation.UpfrCode);
                var landaNexDocument = landaNexDocumentsCreator.GetLandaNexSfrDocument(stream, inputProperties);
                sfrDocument.SfrRegistrationNumber = landaNexDocument.RegNumber;

                sfrDocument.FormName = landaNexDocument.ShortFormName;
                // The stored file name is always replaced by the parser's corrected name, so
                // whatever name the content arrived with is lost.
                sfrDocument.SetFileName(landaNexDocument.CorrectFileName);
                sfrDocument.Gfv = landaNexDocument.Gfv;
                sfrDocument.Inn = landaNexDocument.Inn;
                sfrDocument.Kpp = landaNexDocument.Kpp;
                // The correction type is stored in lower case, and a null one stays null.
                sfrDocument.CorrectionType = landaNexDocument.CorrectionType?.ToLower();
                // A null accounting period makes both period dates null, not just one of them.
                sfrDocument.AccountingPeriodBegin = landaNexDocument.AccountingPeriod?.Begin;
                sfrDocument.AccountingPeriodEnd = landaNexDocument.AccountingPeriod?.End;
                // Sections are added last, after all scalar fields are set, so the section manager
                // sees a fully populated document.
                sectionManager.AddSectionsToDocument(landaNexDocument, sfrDocument);
            }
        }
    }
}
