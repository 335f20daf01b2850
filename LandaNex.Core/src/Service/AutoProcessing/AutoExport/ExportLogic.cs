/*
 * Decides which configured exports apply to a document and pushes the document's content through
 * each matching exporter. ExportLogic turns an ExportConfig into pairs of a ConditionLogic and an
 * ExportItemLogic. It resolves named conditions and file templates and builds the file-system and
 * Diadoc exporters once, at construction, so configuration errors surface there as exceptions. For
 * each document, Export builds one property source and tests every condition against it. For each
 * condition that is met, the ExportItemLogic fetches the content and any certificates once, then
 * sends them through each of its exporters under a filename generated for that exporter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DocumentView;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport
{
    /// <summary>
    /// Wraps one configured Condition; ExportLogic creates one instance per condition name and uses
    /// these instances as keys for its export items.
    /// </summary>
    public class ConditionLogic
    {
        private readonly Condition condition;

        public ConditionLogic(Condition condition)
        {
            this.condition = condition;
        }

        /// <summary>
        /// The checks stop at the first failure. An empty DocumentType in the condition accepts any
        /// document type. An empty property list leaves the result to the two type checks alone,
        /// since TrueForAll returns true for an empty list.
        /// </summary>
        public bool IsSatisfied(IDocument document, IDocumentProperties documentProperties)
        {
            if (condition.DCType != documentProperties.GetDCType(document))
                return false;
            var documentType = condition.DocumentType;
            if (!string.IsNullOrEmpty(documentType) && documentType != documentProperties.GetDocumentType(document))
                return false;
            return condition.Properties.TrueForAll(
                property =>
                {
                    object value = documentProperties.GetValue(document, property.Name);
                    // Property values are compared in their string form, so each match rule works
                    // on the ToString output rather than on the typed value.
                    return property.Matches(value.ToString());
                });
        }
    }

    /// <summary>
    /// Carries out one configured export: which content form to send, which certificate type to
    /// attach, the file template to use and the exporters that receive the result.
    /// </summary>
    public class ExportItemLogic
    {
        public ExportItemLogic([NotNull] IFilenameGenerator filenameGenerator,
                               [NotNull] FileTemplate fileTemplate,
                               ContentFormats contentFormat,
                               ExportCertificateTypes exportCertificateType,
                               [NotNull] IEnumerable<IContentExporter> exporters,
                               [NotNull] IDocumentViewInformationCreator documentViewInformationCreator)
        {
            this.filenameGenerator = filenameGenerator ?? throw new ArgumentNullException("filenameGenerator");
            this.fileTemplate = fileTemplate ?? throw new ArgumentNullException("fileTemplate");
            this.contentFormat = contentFormat;
            this.exportCertificateType = exportCertificateType;
            this.exporters = exporters ?? throw new ArgumentNullException("exporters");
            this.documentViewInformationCreator = documentViewInformationCreator ?? throw new ArgumentNullException("documentViewInformationCreator");

            converter = new SignatureTypeCertificateTypeConverter();
        }

        public void Export([NotNull] IDocument document, IDocumentProperties documentProperties)
        {
            // Content and certificates are fetched once, before the loop, and the same objects go
            // to every exporter, so a transformed view is built once per document rather than once
            // per exporter.
            var exportData = GetExportData(document);
            var exportCertData = GetExportCertificateData(document);
            foreach (var exporter in exporters)
            {
                // The filename is generated per exporter because each exporter supplies its own
                // sanitizer for property values, so one template can yield different names for
                // different exporters.
                string filename = filenameGenerator.GetFilename(document, documentProperties, fileTemplate, exporter.PropertyValueSanitizer);
                ExportWithLog(document, filename, exporter, exportData, exportCertData);
            }
        }

        private void ExportWithLog(IDocument document, string filename, IContentExporter exporter, IDataWithSize exportedContent, IDataWithSize[] exportedCertificateContent)
        {
            log.Info($"Экспорт документа '{document.Id}' c именем '{filename}' через '{exporter.GetType().Name}'");
            exporter.Export(filename, exportedContent, exportedCertificateContent);
        }

        private IDataWithSize GetExportData([NotNull] IDocument document)
        {
            // Original sends the stored document content unchanged; Transformed sends the content
            // of the view built by the document view creator. Any other value throws, and
            // ExportLogic does not catch it, so the exception reaches DocumentExporter's log.
            switch (contentFormat)
            {
            case ContentFormats.Original:
                return document.GetDocumentContent().GetData();
            case ContentFormats.Transformed:
                return documentViewInformationCreator.CreateFor(document).Content;
            default:
                throw new ArgumentOutOfRangeException("contentFormat");
            }
        }

        [NotNull]
        private IDataWithSize[] GetExportCertificateData([NotNull] IDocument document)
        {
            var exportedSignatureType = GetExportedSignatureType();
            // The cast to object forces a reference null check that bypasses any == operator
            // SignatureType may define. A null type from the converter means no certificates are
            // exported, and an empty array is returned so exporters never receive null.
            if ((object)exportedSignatureType == null)
            {
                return new IDataWithSize[0];
            }

            // Each signature of the chosen type contributes the serialized X.509 form of its
            // certificate; a document without such signatures yields an empty array.
            return document
                .FindAllSignatures(exportedSignatureType)
                .Select(s => new MemoryData(s.Certificate.GetX509Certificate().Serialize()))
                .Cast<IDataWithSize>()
                .ToArray();
        }

        [CanBeNull]
        private SignatureType GetExportedSignatureType()
        {
            return converter.ConvertToType(exportCertificateType);
        }

        private readonly SignatureTypeCertificateTypeConverter converter;
        private readonly IFilenameGenerator filenameGenerator;
        private readonly FileTemplate fileTemplate;
        private readonly ContentFormats contentFormat;
        private readonly ExportCertificateTypes exportCertificateType;
        private readonly IEnumerable<IContentExporter> exporters;
        private readonly IDocumentViewInformationCreator documentViewInformationCreator;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("AutoProcessing");
    }

    public class ExportLogic
    {
        /// <summary>
        /// Wires in the real implementations: an exporter that writes to a directory, an exporter
        /// that sends through a DiadocClient built from the certificate with the from and to box
        /// ids, and the complex property extractor. It then delegates to the internal constructor.
        /// </summary>
        public ExportLogic([NotNull] ExportConfig exportConfig,
                           [NotNull] IFilenameGenerator filenameGenerator,
                           [NotNull] IDocumentPropertiesFactory documentPropertiesFactory,
                           [NotNull] IKELiteCoreSettings coreSettings,
                           [NotNull] IDocumentViewInformationCreator documentViewInformationCreator)
            : this(exportConfig,
                   filenameGenerator,
                   documentPropertiesFactory,
                   directory => new FileSystemContentExporter(directory),
                   (certificate, from, to) => new DiadocContentExporter(new DiadocClient(certificate), from, to),
                   factory => new DocumentComplexPropertyExtractor(factory),
                   coreSettings,
                   documentViewInformationCreator)
        {
        }

        /// <summary>
        /// Takes the exporter and property-source factories as parameters, so code inside the
        /// assembly can substitute them.
        /// </summary>
        internal ExportLogic([NotNull] ExportConfig exportConfig,
                             [NotNull] IFilenameGenerator filenameGenerator,
                             [NotNull] IDocumentPropertiesFactory documentPropertiesFactory,
                             [NotNull] TelnoVik.GARLENOR.Core.Func<IContentExporter, Directory> fileSystemContentExporterFactory,
                             [NotNull] TelnoVik.GARLENOR.Core.Func<IContentExporter, Certificate, string, string> diadocContentExporterFactory,
                             [NotNull] System.Func<IDocumentPropertiesFactory, IDocumentProperties> createComplexProperties,
                             [NotNull] IKELiteCoreSettings coreSettings,
                             [NotNull] IDocumentViewInformationCreator documentViewInformationCreator)
        {
            this.documentPropertiesFactory = documentPropertiesFactory ?? throw new ArgumentNullException("documentPropertiesFactory");
            this.fileSystemContentExporterFactory = fileSystemContentExporterFactory ?? throw new ArgumentNullException("fileSystemContentExporterFactory");
            this.diadocContentExporterFactory = diadocContentExporterFactory ?? throw new ArgumentNullException("diadocContentExporterFactory");
            this.createComplexProperties = createComplexProperties ?? throw new ArgumentNullException("createComplexProperties");
            this.coreSettings = coreSettings ?? throw new ArgumentNullException("coreSettings");
            this.documentViewInformationCreator = documentViewInformationCreator ?? throw new ArgumentNullException("documentViewInformationCreator");

            // The certificate store and coreSettings must be assigned before Init, because
            // GenerateExporters reads both while Init builds the exporters.
            certificatesStore = new CertificatesStore();
            Init(exportConfig, filenameGenerator);
        }

        public void Export(IDocument document)
        {
            // One property source is created per document and shared by all condition checks and
            // all filename generation for that document.
            var complexProperties = createComplexProperties(documentPropertiesFactory);
            // Every export item whose condition is met runs, so one document can be exported
            // several times. An exception from any item ends the loop and skips the remaining
            // items.
            foreach (var exportItem in exportItems)
                if (exportItem.Key.IsSatisfied(document, complexProperties))
                    exportItem.Value.Export(document, complexProperties);
        }

        private void Init(ExportConfig exportConfig, IFilenameGenerator filenameGenerator)
        {
            if (exportConfig == null)
                throw new ArgumentNullException("exportConfig");
            if (filenameGenerator == null)
                throw new ArgumentNullException("filenameGenerator");
            // An empty Exports list is treated as a configuration error; DocumentExporter logs it
            // and leaves export off.
            if (exportConfig.Exports.IsEmpty())
                throw new ApplicationException("Не найдена ни одна конфигурация для экспорта документов");
            // ToDictionary throws ArgumentException when two conditions, or two templates, share a
            // name, and that also fails construction.
            conditions = exportConfig.Conditions.ToDictionary(condition => condition.Name, condition => new ConditionLogic(condition));
            fileTemplates = exportConfig.FileTemplates.ToDictionary(template => template.Name);
            // Keyed by ConditionLogic instance. GetCondition returns the same instance for the
            // same name, so two exports that name the same condition make Add throw.
            exportItems = new Dictionary<ConditionLogic, ExportItemLogic>();
            foreach (var exportItem in exportConfig.Exports)
            {
                // This check looks only at the configured lists; GenerateExporters may still add a
                // folder exporter taken from the core settings.
                if (exportItem.FileSystemExports.IsEmpty() && exportItem.DiadocExports.IsEmpty())
                    throw new ApplicationException("Для конфигурации экспорта не указан ни один экспортер");
                var condition = GetCondition(exportItem.Condition);
                var fileTemplate = GetFileTemplate(exportItem.FileTemplate);
                var exporters = GenerateExporters(exportItem);
                exportItems.Add(condition, new ExportItemLogic(filenameGenerator, fileTemplate, exportItem.ContentType, exportItem.ExportCertificateType, exporters, documentViewInformationCreator));
            }
        }

        private IEnumerable<IContentExporter> GenerateExporters(ExportItem exportItem)
        {
            var exporters = new List<IContentExporter>();
            // A non-blank AutoExportFolder in the core settings overrides the configured folders.
            // Each export item then gets exactly one file-system exporter for that folder, even an
            // item configured only for Diadoc.
            if (!string.IsNullOrWhiteSpace(coreSettings.AutoExportFolder))
                exporters.Add(fileSystemContentExporterFactory(new Directory(coreSettings.AutoExportFolder)));
            else
                exporters.AddRange(exportItem.FileSystemExports.Select(export => fileSystemContentExporterFactory(new Directory(export.Folder))));
            // AddRange enumerates the projection immediately, so certificates are looked up by
            // thumbprint here, during construction, and not at export time.
            exporters.AddRange(exportItem.DiadocExports.Select(export =>
            {
                var certificate = certificatesStore.GetByThumbprint(export.Certificate);
                return diadocContentExporterFactory(certificate, export.FromBoxId, export.ToBoxId);
            }));
            return exporters;
        }

        private ConditionLogic GetCondition(string name)
        {
            ConditionLogic result;
            // An unknown name throws an ApplicationException carrying that name, which fails
            // construction; GetFileTemplate below follows the same rule.
            if (!conditions.TryGetValue(name, out result))
                throw new ApplicationException(string.Format("Не найдено условие с именем \"{0}\"", name));
            return result;
        }

        private FileTemplate GetFileTemplate(string name)
        {
            FileTemplate fileTemplate;
            if (!fileTemplates.TryGetValue(name, out fileTemplate))
                throw new ApplicationException(string.Format("Не найден шаблон файла с именем \"{0}\"", name));
            return fileTemplate;
        }

        private readonly IDocumentPropertiesFactory documentPropertiesFactory;
        private readonly TelnoVik.GARLENOR.Core.Func<IContentExporter, Directory> fileSystemContentExporterFactory;
        private readonly TelnoVik.GARLENOR.Core.Func<IContentExporter, Certificate, string, string> diadocContentExporterFactory;
        private readonly System.Func<IDocumentPropertiesFactory, IDocumentProperties> createComplexProperties;
        private readonly IKELiteCoreSettings coreSettings;
        private IDictionary<string, FileTemplate> fileTemplates;
        private IDictionary<string, ConditionLogic> conditions;
        private IDictionary<ConditionLogic, ExportItemLogic> exportItems;
        private readonly CertificatesStore certificatesStore;
        private readonly IDocumentViewInformationCreator documentViewInformationCreator;
    }
}
