/*
 * Changes the UserType attribute of one element in each of two XML settings files, the print
 * settings and the export settings, to the same new value. The database connection passed in is
 * not used. For each file, ChangeAttribute loads the document, selects the element by XPath, sets
 * the attribute and saves. A missing file or missing element is only logged and leaves the file
 * untouched.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_2_7_0
{
    internal class RenameFssCheckReportProtocolUpdate : DbUpdate
    {
        public RenameFssCheckReportProtocolUpdate(IDbService dbService)
            : base(dbService, new Version(2, 5, 0, 1), new Version(2, 7, 0))
        {
        }

        /// <summary>
        /// Print settings are handled before export settings. Each call selects the element whose
        /// UserType equals the old value and sets it to the new one, so a file that has already
        /// been changed no longer matches and is left unchanged.
        /// </summary>
        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var configurationLocation = ApplicationLocation.ConfigurationLocation;
            ChangeAttribute(configurationLocation.PrintSettingFile.GetPath(), "/PrintDCSettings/PrintDCGroup[@DCType='Fss']/PrintContent[@UserType='Результат проверки']", "UserType", "Результат предварительной проверки отчета");
            ChangeAttribute(configurationLocation.ExportSettingFile.GetPath(), "/ExportDCSettings/Fss/ExportContent[@UserType='Результат проверки']", "UserType", "Результат предварительной проверки отчета");
        }

        /// <summary>
        /// Returns early, after logging, when the file does not exist. Load errors from a malformed
        /// file are not caught here and propagate to the caller.
        /// </summary>
        private void ChangeAttribute(string file, string xPath, string attribute, string attributeValueNew)
        {
            logger.Info("Запуск изменения файла по пути: " + file);
            if(!File.Exists(file))
            {
                logger.Info("Файл не найден: " + file);
                return;
            }

            XDocument xDocument = XDocument.Load(file);
            // XPathSelectElement returns only the first match, so if several elements match, only
            // that first one changes.
            XElement xElement = xDocument.XPathSelectElement(xPath);
            logger.Info("Поиск элемента с XPath=\"" + xPath + "\"");
            if (xElement != null)
            {
                logger.Info("Элемент найден");
                xElement.SetAttributeValue(attribute, attributeValueNew);
                logger.Info("Значение атрибута с именем \"" + attribute + "\" изменено на новое значение: \"" + attributeValueNew + "\"");
                // The file is written back only when an element was found and changed.
                xDocument.Save(file);
            }
            else
                logger.Info("Элемент не найден");
        }
    }
}
