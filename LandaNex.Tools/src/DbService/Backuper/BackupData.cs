using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    /// <summary>
    /// Manifest of one backup, serialized to XML, listing each backuper's files and sizes.
    /// </summary>
    [XmlRoot("backup")]
    public class BackupData
    {
        public BackupData(Version databaseVersion, DateTime backupTime)
        {
            DatabaseVersion = databaseVersion;
            BackupTime = backupTime;
            Items = new List<BackupDataItem>();
        }

        /// <summary>
        /// Parameterless constructor needed by XmlSerializer; it leaves Items and DatabaseVersion
        /// unset until deserialization fills them.
        /// </summary>
        private BackupData()
        {
        }

        /// <summary>
        /// Serialized as text because System.Version is not XML-serializable; the getter throws if
        /// DatabaseVersion is null.
        /// </summary>
        [XmlElement("databaseVersion")]
        public string DatabaseVersionStr { get { return DatabaseVersion.ToString(); } set { DatabaseVersion = new Version(value); } }
        [XmlIgnore]
        public Version DatabaseVersion { get; set; }
        [XmlElement("backupTime")]
        public DateTime BackupTime { get; set; }
        /// <summary>
        /// Размер всех файлов в резервной копии.
        /// Основная информация остается в секциях <see cref="Items"/>.
        /// </summary>
        [XmlElement("backupTotalSize")]
        public long BackupTotalSize { get; set; }
        /// <summary>
        /// Информация о резервных копиях. 
        /// Для каждого источника резервной копии создается отдельная секция.
        /// </summary>
        [XmlArray("backupItems")]
        [XmlArrayItem("backupItem")]
        public List<BackupDataItem> Items { get; set; }
    }

    /// <summary>
    /// One section per backuper in the manifest.
    /// </summary>
    public class BackupDataItem
    {
        /// <summary>
        /// Имя бэкапера
        /// </summary>
        [XmlElement("backuper")]
        public string BackuperName { get; set; }
        /// <summary>
        /// Размер всех файлов бэкапера.
        /// </summary>
        [XmlElement("backuperDataSize")]
        public long BackuperDataSize { get; set; }
        /// <summary>
        /// Информация о файлах созданной резервной копии
        /// </summary>
        [XmlArray("backuperFiles")]
        [XmlArrayItem("file")]
        public List<BackupFile> Files { get; set; }
    }

    public class BackupFile
    {
        public BackupFile()
        {
        }

        /// <summary>
        /// A missing or null file is recorded with an empty name and size 0 rather than failing.
        /// </summary>
        public BackupFile(IFile file)
        {
            if (file != null && file.Exists)
            {
                Filename = file.FullPath;
                Filesize = new System.IO.FileInfo(file.FullPath).Length;
            }
            else
            {
                Filename = string.Empty;
                Filesize = 0;
            }
        }

        /// <summary>
        /// Путь к файлу
        /// </summary>
        [XmlAttribute("name")]
        public string Filename { get; set; }
        /// <summary>
        /// Размер файла
        /// </summary>
        [XmlAttribute("size")]
        public long Filesize { get; set; }

        public override string ToString()
        {
            return string.Format("Filename: {0}, Filesize: {1}", Filename, Filesize);
        }
    }
}
