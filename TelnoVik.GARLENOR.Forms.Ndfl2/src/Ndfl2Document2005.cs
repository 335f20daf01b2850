/*
 * Loads a whole 2005-layout file into an XmlDocument and fills the fields of Ndfl2Document from
 * it. These are the recipient id and GUID from the service part, the file date, the certificate
 * count and year, and the tax agent of the first certificate. From these parts it then rebuilds
 * the ИдФайл string. Malformed XML, an unreadable date, no certificates or mixed years each stop
 * the constructor with Ndfl2DocumentException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// Reads one certificate file in the 2005 layout: the service part СлЧаст (ОбщСвСЧ/ИдПол,
    /// ОбщСвСЧ/ИдФайл/Дата and GUID) and the certificates ИнфЧаст, whose first one gives the
    /// reporting year and the tax agent (ИстДох/ЮЛ or ИстДох/ФЛ).
    /// </summary>
    internal class Ndfl2Document2005 : Ndfl2Document
    {
        public Ndfl2Document2005(Stream source)
        {
            var document = new XmlDocument();
            // External resources are not resolved while the file loads.
            document.XmlResolver = null;
            try
            {
                document.Load(source);
            }
            catch (XmlException exception)
            {
                throw new Ndfl2DocumentException(exception.Message, exception);
            }
            var root = document.DocumentElement;
            // GetValue gives null for a missing node, so idPol and docId may be null, and the
            // formatted ИдФайл then has empty text in their place.
            idPol = GetValue(root, "СлЧаст/ОбщСвСЧ/ИдПол");
            docId = GetValue(root, "СлЧаст/ОбщСвСЧ/ИдФайл/GUID");
            var date = GetValue(root, "СлЧаст/ОбщСвСЧ/ИдФайл/Дата");
            // A missing Дата gives null, which also fails the parse.
            if (!DateTime.TryParseExact(date, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fileCreationDate))
                throw new Ndfl2DocumentException("Значение даты в составе ИдФайл не соответствует формату: " + date);

            var certificates = root.SelectNodes("ИнфЧаст");
            // At least one certificate is required, because the year and the agent come from the
            // first one.
            if (certificates.Count == 0)
                throw new Ndfl2DocumentException("В отчете нет ни одной справки (ИнфЧаст)");
            recordCount = certificates.Count;
            // A missing or non-numeric ГодДох reads as 0, so certificates that all lack it still
            // agree on year 0.
            reportingYear = GetReportingYear((XmlElement)certificates[0]);
            foreach (XmlElement certificate in certificates)
                if (GetReportingYear(certificate) != reportingYear)
                    throw new Ndfl2DocumentException("В отчете присутствуют справки с разными значениями года, за который представляется справка (ГодДох).");

            var source0 = certificates[0].SelectSingleNode("ИстДох");
            string innKpp = null;
            // ЮЛ wins when both ЮЛ and ФЛ are present. With neither, innKpp stays null and no
            // person is set.
            if (source0 != null && source0.SelectSingleNode("ЮЛ") != null)
            {
                var inn = GetValue(source0, "ЮЛ/ИННЮЛ");
                var kpp = GetValue(source0, "ЮЛ/КПП");
                corporatePerson = new GARLENOR.DOM.Documents.Fns.CorporatePerson(inn, GetValue(source0, "ЮЛ/НаимОрг"), kpp);
                // ИНН and КПП are joined without a separator, such as "7701234567" and "770101001"
                // giving "7701234567770101001". This value becomes the fourth '_'-separated part
                // of idFile, which is the part InnKppDoesNotEqalsIdDoc compares.
                innKpp = inn + kpp;
            }
            else if (source0 != null && source0.SelectSingleNode("ФЛ") != null)
            {
                var inn = GetValue(source0, "ФЛ/ИННФЛ");
                // The surname and first name are joined by a comma, and ",patronymic" is appended
                // only when the patronymic is non-empty.
                var fullName = GetValue(source0, "ФЛ/ФИО/Фамилия") + "," + GetValue(source0, "ФЛ/ФИО/Имя");
                var patronymic = GetValue(source0, "ФЛ/ФИО/Отчество");
                if (!string.IsNullOrEmpty(patronymic))
                    fullName += "," + patronymic;
                naturalPerson = new GARLENOR.DOM.Documents.Fns.NaturalPerson(inn, fullName);
                innKpp = inn;
            }
            // Named as the 2005 saver names the file (see Saver.FileName).
            idFile = string.Format("ДОХОД_2НДФЛ_{0}_{1}_{2}_{3}", idPol, innKpp, date.Replace(".", string.Empty), docId);
        }

        private static int GetReportingYear(XmlElement certificate)
        {
            int year;
            return int.TryParse(GetValue(certificate, "ОбщСвИЧ/ГодДох"), out year) ? year : 0;
        }

        private static string GetValue(XmlNode context, string xPath)
        {
            var node = context.SelectSingleNode(xPath);
            // Text is trimmed, so surrounding whitespace does not affect the date parse or the
            // rebuilt ИдФайл.
            return node == null ? null : node.InnerText.Trim();
        }
    }
}
