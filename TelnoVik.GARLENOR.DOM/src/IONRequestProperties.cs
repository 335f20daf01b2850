/*
 * Parses an ION request, given as windows-1251 bytes plus its file name, into four read-only
 * properties: original file name, forming date, inspection code and request type. The constructor
 * loads the XML and calls FillProperties, whose getters branch on NewFormat. When the root element
 * has any other name than the single fixed one, the given file name is kept and the code and date
 * are cut from its underscore-separated parts. Otherwise they are read from service-part nodes in
 * the XML. XML, date-format and missing-node failures are rethrown as ApplicationException with a
 * prefixed message.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class IONRequestProperties
    {
        /// <summary>
        /// Name passed by the caller; in new-format files it is the only source of the original
        /// name and inspection code, and the first source tried for the date.
        /// </summary>
        readonly string fileName;

        public IONRequestProperties(byte[] content, string fileName)
        {
            this.fileName = fileName;
            var encoding = Encoding.GetEncoding("windows-1251");
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(encoding.GetString(content));
                FillProperties(doc);
            }
            catch (XmlException ex)
            {
                throw new ApplicationException("Не удалось загрузить файл ИОН-запроса. " + ex.Message, ex.InnerException);
            }
            catch (FormatException ex)
            {
                throw new ApplicationException("Не удалось определить дату формирования файла ИОН-запроса. " + ex.Message, ex.InnerException);
            }
            catch (NullReferenceException ex)
            {
                // A path that does not exist makes SelectSingleNode return null, and reading
                // InnerText on it throws NullReferenceException, which lands here.
                throw new ApplicationException("Не найден искомый узел в файле ИОН-запроса. " + ex.Message, ex.InnerException);
            }
        }

        public string OriginalFileName { get; private set; }
        public DateTime DateOfForming { get; private set; }
        public string InspectionCode { get; private set; }
        public RequestType RequestType { get; private set; }

        void FillProperties(XmlDocument doc)
        {
            OriginalFileName = GetFileName(doc);
            DateOfForming = GetDate(doc);
            InspectionCode = GetInspectionCode(doc);
            RequestType = GetRequestType(doc);
        }

        string GetFileName(XmlDocument doc)
        {
            if (NewFormat(doc))
                return fileName;

            // The old-format name is rebuilt from NP_NO_, the inspection code, the legal-entity
            // INN (else the individual INN) with KPP appended if present, the date as ddMMyyyy and
            // the file number, e.g. code 0101, INN 1234567890, no KPP, 05.03.2020, number 12 give
            // NP_NO_0101_1234567890_05032020_12.xml.
            var node = doc.DocumentElement.SelectSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ЮЛ/ИННЮЛ") ??
                       doc.DocumentElement.SelectSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ФЛ/ИННФЛ");
            var inn = node.InnerText;
            node = doc.DocumentElement.SelectSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ЮЛ/КПП");
            var kpp = node != null ? node.InnerText : "";
            var packID = doc.DocumentElement.SelectSingleNode("СлЧаст/ОбщСвСч/ИдФайл/НомФайл").InnerText;
            return "NP_NO_" + GetInspectionCode(doc) + "_" + inn + kpp + "_" + GetDate(doc).ToString("ddMMyyyy") + "_" + packID + ".xml";
        }

        bool NewFormat(XmlDocument doc) { return doc.DocumentElement.Name != "К_2_180_06_001_001"; }

        RequestType GetRequestType(XmlDocument doc)
        {
            // The // search takes the first such element anywhere in the document; a missing
            // element or text that Enum.Parse rejects gives Undefined.
            var selectSingleNode = (XmlElement)doc.DocumentElement.SelectSingleNode("//ВидУсл");
            if (selectSingleNode == null || selectSingleNode.InnerText == null)
                return RequestType.Undefined;
            try
            {
                return (RequestType)Enum.Parse(typeof(RequestType), selectSingleNode.InnerText);
            }
            catch (ArgumentException)
            {
                return RequestType.Undefined;
            }
        }

        string GetInspectionCode(XmlDocument doc)
        {
            if (NewFormat(doc))
            {
                // For a name like A_B_0101_C_20200305_D.xml, part 2 is 0101 and part 4 is 20200305
                // (read by GetDate); fewer than three parts returns null.
                var fileNameParts = fileName.Split('_');
                if (fileNameParts.Length >= 3)
                    return fileNameParts[2];
                return null;
            }
            return doc.DocumentElement.SelectSingleNode("СлЧаст/ИдПол/НО").InnerText;
        }

        DateTime GetDate(XmlDocument doc)
        {
            if (NewFormat(doc))
            {
                var fileNameParts = fileName.Split('_');
                // With fewer than five parts, control falls through to the XML date node even for
                // a new-format file.
                if (fileNameParts.Length >= 5)
                    return DateTime.ParseExact(fileNameParts[4], "yyyyMMdd", CultureInfo.InvariantCulture);
            }

            return DateTime.ParseExact(doc.DocumentElement.SelectSingleNode("СлЧаст/ОбщСвСч/ИдФайл/ДатаФайл").InnerText, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }
    }
}
