/*
 * XML shape of one export element. The condition and fileTemplate attributes hold plain names,
 * content selects a ContentFormats value and exportCertificateType an ExportCertificateTypes
 * value. Destinations follow as repeated filesystem elements, each with a folder, and repeated
 * diadoc elements, each with certificate, fromBoxId and toBoxId attributes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    public class ExportItem
    {
        [UsedImplicitly]
        public ExportItem()
        {
        }

        public ExportItem(string condition,
                          string fileTemplate,
                          ContentFormats content,
                          ExportCertificateTypes exportCertificateType,
                          List<FileSystemExport> fileSystemExports,
                          List<DiadocExport> diadocExports)
        {
            Condition = condition;
            FileTemplate = fileTemplate;
            ContentType = content;
            ExportCertificateType = exportCertificateType;
            FileSystemExports = fileSystemExports;
            DiadocExports = diadocExports;
        }

        /// <summary>
        /// Kept as text only and not resolved to a Condition during deserialization, so a name that
        /// matches no condition still loads.
        /// </summary>
        [UsedImplicitly]
        [XmlAttribute("condition")]
        public string Condition { get; set; }

        [UsedImplicitly]
        [XmlAttribute("fileTemplate")]
        public string FileTemplate { get; set; }

        [UsedImplicitly]
        [XmlAttribute("content")]
        public ContentFormats ContentType { get; set; }

        /// <summary>
        /// XmlSerializer leaves this attribute out when writing if the value is None. On reading,
        /// an absent attribute is not set to None; it keeps the enum's zero value.
        /// </summary>
        [UsedImplicitly]
        [XmlAttribute("exportCertificateType")]
        [DefaultValue(ExportCertificateTypes.None)]
        public ExportCertificateTypes ExportCertificateType { get; set; }

        /// <summary>
        /// The element sits directly under export with no wrapper, so each filesystem element
        /// becomes one list entry.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("filesystem")]
        public List<FileSystemExport> FileSystemExports { get; set; }

        /// <summary>
        /// Same unwrapped pattern as FileSystemExports, with one entry per diadoc element.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("diadoc")]
        public List<DiadocExport> DiadocExports { get; set; }
    }

    public class DiadocExport
    {
        [UsedImplicitly]
        public DiadocExport()
        {
        }

        public DiadocExport(string certificate, string fromBoxId, string toBoxId)
        {
            Certificate = certificate;
            FromBoxId = fromBoxId;
            ToBoxId = toBoxId;
        }

        [UsedImplicitly]
        [XmlAttribute("certificate")]
        public string Certificate { get; set; }

        [UsedImplicitly]
        [XmlAttribute("fromBoxId")]
        public string FromBoxId { get; set; }

        [UsedImplicitly]
        [XmlAttribute("toBoxId")]
        public string ToBoxId { get; set; }
    }

    public class FileSystemExport
    {
        public FileSystemExport(string folder)
        {
            Folder = folder;
        }

        [UsedImplicitly]
        public FileSystemExport()
        {
        }

        [UsedImplicitly]
        [XmlAttribute("folder")]
        public string Folder { get; set; }
    }
}
