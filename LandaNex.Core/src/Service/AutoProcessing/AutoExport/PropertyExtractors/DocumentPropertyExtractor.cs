/*
 * Registers, under fixed property names, delegates that read common values from any IDocument for
 * automatic export. Most delegates read a field of the document or its document circulation
 * directly. The crc32, extension and organization values are computed by the private helpers
 * below.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    [UsedImplicitly]
    public class DocumentPropertyExtractor : BaseDocumentPropertyExtractor<IDocument>
    {
        /// <summary>
        /// Static, so one calculator is shared by every instance of the extractor.
        /// </summary>
        private static readonly Crc32Calculator crc32Calculator = new Crc32Calculator();

        public const string dcTypePropertyName = "dcType";
        public const string documentTypePropertyName = "documentType";

        private readonly DocumentTypeConverter documentTypeConverter;

        private const string documentExtension = "documentExtension";

        public DocumentPropertyExtractor()
        {
            documentTypeConverter = new DocumentTypeConverter();

            RegisterDelegate("id", d => d.Id);
            RegisterDelegate("dcId", d => d.DC.Id);
            RegisterDelegate("createTime", d => d.CreateTime);
            RegisterDelegate("description", d => d.Description);
            RegisterDelegate("userType", d => d.UserType);
            RegisterDelegate("contentType", d => d.ContentType.ToString());
            // GetCrc32 reads the document content each time this property is requested.
            RegisterDelegate("crc32", d => GetCrc32(d));
            RegisterDelegate("orgName", d => FindOrganization(d)?.Title);
            RegisterDelegate(dcTypePropertyName, d => d.DC.DCType);
            RegisterDelegate(documentTypePropertyName, d => documentTypeConverter.ConvertFromType(d));
            RegisterDelegate(documentExtension, d => GetExtension(d));
        }

        /// <summary>
        /// Formats the checksum as eight uppercase hex digits with leading zeros, e.g. 0x1A2B
        /// becomes "00001A2B".
        /// </summary>
        private static string GetCrc32(IDocument d)
        {
            var documentContent = d.GetDocumentContent();
            return crc32Calculator.GetCrc32(documentContent).ToString("X8");
        }

        /// <summary>
        /// A known content type takes priority; ContentTypeConverter's extension is used, or "txt"
        /// when it has none. For Unknown content the file name decides: "report.xml" gives "xml",
        /// and a name without an extension gives "txt".
        /// </summary>
        private string GetExtension(IDocument document)
        {
            if (document.ContentType != ContentType.Unknown)
                return ContentTypeConverter.FindExtension(document.ContentType) ?? "txt";
            var fileNameExtension = System.IO.Path.GetExtension(document.FileName);
            return string.IsNullOrEmpty(fileNameExtension) ? "txt" : fileNameExtension.TrimStart('.');
        }

        /// <summary>
        /// The circulation is checked against two provider interfaces in order, and the first match
        /// supplies the organization. Any other circulation gives null, so orgName becomes null
        /// through the ?. operator.
        /// </summary>
        private IOrganization FindOrganization(IDocument document)
        {
            var dc = document.DC;

            if (dc is IPfrSubjectsProvider)
                return ((IPfrSubjectsProvider)dc).PfrOrganization;

            if (dc is IOrganizationInspectionSubjectsProvider)
                return ((IOrganizationInspectionSubjectsProvider)dc).Organization;

            return null;
        }
    }
}
