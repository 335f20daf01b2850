using System;
using System.IO;
using System.Linq;
using System.Xml;

using JetBrains.Annotations;

using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates
{
    /// <summary>
    /// Copies an entry of the export or print settings file under a new attribute value, so a new document
    /// kind starts with the settings of the one it comes from.
    /// </summary>
    public class SettingsUpdater
    {
        public SettingsUpdater([NotNull] string exportSettingsPath, [NotNull] string printSettingsPath, [NotNull] ILog logger)
        {
            this.exportSettingsPath = exportSettingsPath ?? throw new ArgumentNullException(nameof(exportSettingsPath));
            this.printSettingsPath = printSettingsPath ?? throw new ArgumentNullException(nameof(printSettingsPath));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void CopyExportSettingsElement(string elementsXPath, string attributeName, string sourceValue, string newValue)
        {
            CopyElement(exportSettingsPath, elementsXPath, attributeName, sourceValue, newValue);
        }

        public void CopyPrintSettingsElement(string elementsXPath, string attributeName, string sourceValue, string newValue)
        {
            CopyElement(printSettingsPath, elementsXPath, attributeName, sourceValue, newValue);
        }

        /// <summary>
        /// A missing file, a missing source entry or an existing new entry leaves the file as it is.
        /// </summary>
        private void CopyElement(string path, string elementsXPath, string attributeName, string sourceValue, string newValue)
        {
            if(!File.Exists(path))
                return;
            var document = new XmlDocument();
            document.Load(path);
            var elements = document.SelectNodes(elementsXPath).Cast<XmlElement>().ToArray();
            var source = elements.FirstOrDefault(e => e.GetAttribute(attributeName) == sourceValue);
            if(source == null || elements.Any(e => e.GetAttribute(attributeName) == newValue))
                return;
            var copy = (XmlElement)source.CloneNode(true);
            copy.SetAttribute(attributeName, newValue);
            source.ParentNode.InsertAfter(copy, source);
            document.Save(path);
            logger.Info(string.Format("В настройки {0} добавлен элемент {1} с {2}=\"{3}\"", path, elementsXPath, attributeName, newValue));
        }

        private readonly string exportSettingsPath;
        private readonly string printSettingsPath;
        private readonly ILog logger;
    }
}
