/*
 * Reads a 2006-format 2-НДФЛ file in one forward pass over a schema-validating reader. It fills
 * the header facts kept by Ndfl2Document: the identifiers parsed from ИдФайл, the reporting year,
 * the sender of the first Справка and the number of Справка records. An XmlException is rethrown
 * as Ndfl2DocumentException, and the reader raises validation errors as that exception directly.
 * Every Справка must carry the same reporting year as the first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    internal class Ndfl2Document2006 : Ndfl2Document
    {
        public Ndfl2Document2006(Stream source)
        {
            try
            {
                var reader = new Ndfl2ValidatingReader(source, schemaName);
                reader.AdvanceReader("НДФЛ2");
                ParseIdFile(reader.GetAttribute("ИдФайл"));
                ReadSpravkaContent(reader);
            }
            catch (XmlException exception)
            {
                throw new Ndfl2DocumentException(exception.Message, exception);
            }
        }

        private void ReadSpravkaContent(Ndfl2ValidatingReader reader)
        {
            ReadFirstSpravkaAndGetYearInfo(reader);
            // The first Справка has already been consumed by the year and sender reads, so the
            // count starts at 1.
            recordCount = 1;
            while (!reader.EOF)
            {
                // AdvanceReader matches by name alone, so it can stop on a Справка end tag. Such
                // nodes, and anything else that is not a Справка start tag, are stepped over with
                // Read.
                if (reader.NodeType != XmlNodeType.Element || reader.Name != "Справка")
                    reader.Read();
                else
                {
                    recordCount++;
                    // A later Справка whose ГодДох differs, or is missing and so reads as 0,
                    // aborts parsing.
                    if (reportingYear != GetReportingYear(reader))
                        throw new Ndfl2DocumentException("В отчете присутствуют справки с разными значениями года, за который представляется справка (ГодДох).");
                }
                reader.AdvanceReader("Справка");
            }
        }

        private void ReadFirstSpravkaAndGetYearInfo(Ndfl2ValidatingReader reader)
        {
            reader.AdvanceReader("ОбщСвИЧ");
            reportingYear = GetReportingYear(reader);
            reader.AdvanceReader("ИстДох");
            // Steps to the first element inside ИстДох. Its name decides whether a CorporatePerson
            // or a NaturalPerson is built.
            do reader.Read();
            while (reader.NodeType != XmlNodeType.Element);
            if (reader.Name == "СвНАЮЛ")
            {
                string inn = reader.ReadValue("ИННЮЛ");
                string kpp = reader.ReadValue("КПП");
                if (firstInn == null)
                    firstInn = inn;
                string testName = reader.ReadValue("НаимОрг");
                corporatePerson = new GARLENOR.DOM.Documents.Fns.CorporatePerson(inn, testName, kpp);
            }
            else if (reader.Name == "СвНАФЛ")
            {
                string inn = reader.ReadValue("ИННФЛ");
                if (firstInn == null)
                    firstInn = inn;
                string fullName = reader.ReadValue("Фамилия") + "," + reader.ReadValue("Имя");
                // The patronymic is optional. If the scan reaches ОКАТО first it yields null, and
                // the name then has two comma-separated parts instead of three.
                string patronymic = reader.ReadValueUntil("Отчество", "ОКАТО");
                if (!string.IsNullOrEmpty(patronymic))
                    fullName += "," + patronymic;
                naturalPerson = new GARLENOR.DOM.Documents.Fns.NaturalPerson(inn, fullName);
            }
        }

        private int GetReportingYear(Ndfl2ValidatingReader reader)
        {
            try
            {
                // If НомСпр comes before any ГодДох, the read returns null and int.Parse throws
                // ArgumentNullException. A non-numeric value throws FormatException. Both cases
                // give 0.
                return int.Parse(reader.ReadValueUntil("ГодДох", "НомСпр"));
            }
            catch (ArgumentNullException)
            {
                return 0;
            }
            catch (FormatException)
            {
                return 0;
            }
        }

        private void ParseIdFile(string nextIdFile)
        {
            // A trailing .xml in any letter case is stripped before matching, because the pattern
            // ends at the document id.
            if (nextIdFile.ToUpper().EndsWith(".XML"))
                nextIdFile = nextIdFile.Substring(0, nextIdFile.Length - ".XML".Length);
            // The pattern expects ДОХОД_2НДФЛ_ followed by four digits for idPol. The innKpp group
            // is either 19 characters (14 digits, two hex characters, three digits) or 12 digits.
            // Then come eight digits of date and a docId of 1 to 36 characters.
            Match match = Regex.Match(nextIdFile, idFilePattern);
            if (!match.Success)
                throw new Ndfl2DocumentException("Значение атрибута ИдФайл не соответствует формату: " + nextIdFile);
            idFile = nextIdFile;
            docId = match.Groups["docId"].Value;
            idPol = match.Groups["idPol"].Value;
            ReadFileCreationDate(match.Groups["date"].Value);
        }

        private void ReadFileCreationDate(string dateString)
        {
            try
            {
                // Eight digits can still be an invalid date, e.g. month 13. The regex accepts it
                // and this parse rejects it.
                fileCreationDate = DateTime.ParseExact(dateString, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            catch (FormatException exception)
            {
                throw new Ndfl2DocumentException("Значение даты в составе атрибута ИдФайл не соответствует формату", exception);
            }
        }

        private string firstInn;
        private const string idFilePattern = @"^ДОХОД_2НДФЛ_(?<idPol>\d{4})_(?<innKpp>\d{14}[0-9A-Fa-f]{2}\d{3}|\d{12})_(?<date>\d{8})_(?<docId>.{1,36})$";
        private const string schemaName = "TelnoVik.GARLENOR.Forms.Ndfl2.Document.2-НДФЛ.2006.short.xsd";
    }
}
