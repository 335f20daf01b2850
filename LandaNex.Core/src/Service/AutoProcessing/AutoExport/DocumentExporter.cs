/*
 * Runs automatic document export when the licence carries an export configuration. Init reads the
 * AutoExport feature setting from the licence, deserializes it and builds an ExportLogic from it
 * and the injected services; Export then hands each document to that logic. Export does nothing
 * until Init has built the logic. Both configuration failures and per-document export failures are
 * written to the AutoProcessing logger rather than thrown to the caller, so a broken configuration
 * leaves export off instead of stopping the host.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DocumentView;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport
{
    public class DocumentExporter : IDocumentExporter
    {
        /// <summary>
        /// Stays null when Init was never called, when the licence has no AutoExport setting, or
        /// when building the logic failed; a null value is what turns Export into a no-op.
        /// </summary>
        [CanBeNull]
        private ExportLogic exportLogic;
        private readonly ILicenceInfoProvider licenceInfoProvider;
        private readonly IFilenameGenerator filenameGenerator;
        private readonly IDocumentPropertiesFactory documentPropertiesFactory;
        private readonly IExportConfigSerializer exportConfigSerializer;
        private readonly IKELiteCoreSettings coreSettings;
        private readonly IDocumentViewInformationCreator documentViewInformationCreator;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("AutoProcessing");

        public DocumentExporter([NotNull] ILicenceInfoProvider licenceInfoProvider,
                                [NotNull] IFilenameGenerator filenameGenerator,
                                [NotNull] IDocumentPropertiesFactory documentPropertiesFactory,
                                [NotNull] IExportConfigSerializer exportConfigSerializer,
                                [NotNull] IKELiteCoreSettings coreSettings,
                                [NotNull] IDocumentViewInformationCreator documentViewInformationCreator)
        {
            this.licenceInfoProvider = licenceInfoProvider ?? throw new ArgumentNullException("licenceInfoProvider");
            this.filenameGenerator = filenameGenerator ?? throw new ArgumentNullException("filenameGenerator");
            this.documentPropertiesFactory = documentPropertiesFactory ?? throw new ArgumentNullException("documentPropertiesFactory");
            this.exportConfigSerializer = exportConfigSerializer ?? throw new ArgumentNullException("exportConfigSerializer");
            this.coreSettings = coreSettings ?? throw new ArgumentNullException("coreSettings");
            this.documentViewInformationCreator = documentViewInformationCreator ?? throw new ArgumentNullException("documentViewInformationCreator");
        }

        public void Init()
        {
            // The feature setting holds the serialized export configuration as bytes; a null
            // result means the licence has none, and export stays off.
            var exportConfigContent = licenceInfoProvider.GetLicenceInfo().FindFeatureSetting(LicencedFeature.AutoExport);
            if (exportConfigContent != null)
                InitExportLogic(exportConfigContent);
        }

        public void Export(IDocument document)
        {
            // Checked before the null-argument check, so while export is off even a null document
            // returns quietly instead of throwing.
            if (exportLogic == null)
                return;
            if (document == null)
                throw new ArgumentNullException("document");
            try
            {
                exportLogic.Export(document);
            }
            catch (Exception e)
            {
                // The exception is logged with the document's user type and id and is not
                // rethrown, so one failed document does not stop the caller from handling the
                // next.
                log.Error(string.Format("Ошибка при экспорте документа (userType='{0}', id='{1}')", document.UserType, document.Id), e);
            }
        }

        /// <summary>
        /// Lets callers that may hold no document skip it, instead of getting the
        /// ArgumentNullException that Export throws once export is on.
        /// </summary>
        public void ExportIfNotNull(IDocument document)
        {
            if (document != null)
                Export(document);
        }

        private void InitExportLogic([NotNull] byte[] exportConfigContent)
        {
            try
            {
                var exportConfig = exportConfigSerializer.DeSerialize(exportConfigContent, null);
                exportLogic = new ExportLogic(exportConfig, filenameGenerator, documentPropertiesFactory, coreSettings, documentViewInformationCreator);
                log.Info("Автоэкспорт документов запущен");
            }
            catch (Exception e)
            {
                // On failure exportLogic is left as it was, so after a failed first call it stays
                // null and export stays off.
                log.Error("Произошла ошибка при запуске автоэкспорта документов", e);
            }
        }
    }
}
