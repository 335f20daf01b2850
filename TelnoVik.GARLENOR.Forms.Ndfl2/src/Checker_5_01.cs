/*
 * Checks an XML income report against a schema embedded in the assembly and against rules that
 * span several records, and returns a FastCheckResult with an error log and header values read
 * from the file. Check loads the document, reads the file identifier and requisites into
 * properties, then for large inputs runs only schema validation. For other inputs it checks the
 * requisites block and each Документ element, tracking repeated reference numbers, repeated
 * identity data and the set of tax authority codes across all records. A final whole-file schema
 * validation runs only if no error-level entries have been logged by then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Checker_5_01
    {
        /// <summary>
        /// Label used for a record with no payer data, both as the error source text and as the
        /// duplicate-identity key.
        /// </summary>
        private const string ФиоНеЗаполненоИннНеУказан = "ФИО не заполнено, ИНН не указан.";

        public static FastCheckResult Check(Stream source)
        {
            PropertiesCollection properties = new PropertiesCollection();
            ErrorLog errorLog = new ErrorLog();

            XmlDocument doc = new XmlDocument();
            doc.Load(source);
            XmlSchema schema;
            // First throws if no embedded resource name ends with this suffix, so a missing schema
            // fails the whole check.
            using (Stream schemaSource = GetResourceStreamThatEndsWith("NO_NDFL2_1_399_00_05_01_01.xsd"))
                schema = XmlSchema.Read(schemaSource, (x, y) => { });

            doc.Schemas.Add(schema);

            // These three tables live only for one Check call. The first two map a key to the
            // person label of the first record that used it, and the third counts records per tax
            // authority code.
            var personDataKeys = new Hashtable();
            var refferenceNums = new Hashtable();
            var kodNoTable     = new Hashtable();
            // The XPath is relative to the document node, so it matches only a root element named
            // Файл. Any other root returns a single error with empty properties.
            var fileNode       = doc.SelectSingleNode("Файл");
            if(fileNode == null)
                return new FastCheckResult(properties: properties,
                                       errorLog: new ErrorLog(new List<Error>
                                           {
                                               ErrorLog.NewError("Отчет", "Файл установленного формат не корректен.")
                                           }));

            string fileName = doc.SelectSingleNode("//Файл").Return(node => node.Attributes["ИдФайл"]).Return(attr => attr.Value);
            string innYul = doc.SelectSingleNode("//Файл/СвРекв/СвЮЛ").Return(node => node.Attributes["ИННЮЛ"]).Return(attr => attr.Value);
            string kppYur = doc.SelectSingleNode("//Файл/СвРекв/СвЮЛ").Return(node => node.Attributes["КПП"]).Return(attr => attr.Value);
            string innFl = doc.SelectSingleNode("//Файл/СвРекв/СвФЛ").Return(node => node.Attributes["ИННФЛ"]).Return(attr => attr.Value);
            string documentCount = doc.SelectNodes("//Файл/Документ").Count.ToString();
            var reportYear = doc.SelectSingleNode("//Файл/СвРекв").Return(node => node.Attributes["ОтчетГод"]).Return(attr => attr.Value);

            string num = "";
            string idPol = "";
            string mriCode = "";
            // For an identifier such as P1_P2_7701_7702_123456789012_12345678_X, group A is 7701
            // and K is 7702. IdPol becomes 7702 and MriCode becomes 7701, while matching codes
            // leave MriCode empty. The variable num is never assigned, so NumKorr is always empty.
            var match = Regex.Match(fileName ?? string.Empty, @"^([^_]+_[^_]+)_(?<A>\d{4})_(?<K>\d{4})_(?<senderId>\d{19}|\d{12})_(\d{8})_(.{1,36})$");
            if(match.Success)
            {
                idPol = match.Groups["K"].Value;
                mriCode = match.Groups["A"].Value == idPol ? string.Empty : match.Groups["A"].Value;
            }

            properties.Add("NDFL2FileName", fileName);
            properties.Add("INN", !string.IsNullOrEmpty(innYul) ? innYul : innFl);
            properties.Add("KPP", kppYur);
            properties.Add("RecordCount", documentCount);
            properties.Add("IDPol", idPol);
            properties.Add("MriCode", mriCode);
            properties.Add("ReportingYear", reportYear);
            properties.Add("NumKorr", num);
            properties.Add("TypeInf", "ДОХОД");

            // Above 10485760 bytes, only schema validation runs and errors are labelled with line
            // and position. The per-record and cross-record checks are skipped.
            if(source.Length > SourceSizeSchemaValidationLimit)
            {
                doc.Validate((x, args) => errorLog.Add(ErrorLog.NewError(string.Format("Отчет. Строка {0}, позиция {1}", args.Exception.LineNumber, args.Exception.LinePosition), args.Message)));
                return new FastCheckResult(errorLog, properties);
            }

            var recordCheck = new СвРекв_5_01(schema, fileNode.SelectSingleNode("СвРекв"));
            errorLog.AddRange(recordCheck.Validate());

            var inquiryNodeList = fileNode.SelectNodes("Документ");
            foreach (XmlNode inquiryNode in inquiryNodeList)
            {
                var inquiryCheck = new Inquiry_5_01(schema, inquiryNode);
                List<Error> errors = inquiryCheck.Validate();
                errors.AddRange(inquiryCheck.Check());
                // This label is used as the source of every error for the record and is stored as
                // the value in the duplicate tables.
                var personKey = GetPersonData(inquiryCheck);
                foreach (Error error in errors)
                {
                    // Only Error and Warning levels are copied. The message is prefixed with the
                    // source description and a period.
                    if(error.Level == ErrorLevel.Error)
                        errorLog.Add(ErrorLog.NewError(personKey, (error.Source as StringErrorSource).Return(s => s.Description) + ". " + error.Description));
                    else
                        if(error.Level == ErrorLevel.Warning)
                            errorLog.Add(ErrorLog.NewWarning(personKey, (error.Source as StringErrorSource).Return(s => s.Description) + ". " + error.Description));
                }

                // The first record with a given number is kept, and each later repeat is reported
                // under its own person label.
                if(refferenceNums.ContainsKey(inquiryCheck.НомСпр))
                    errorLog.Add(ErrorLog.NewError(personKey + ".Номер справки", "Справка с номером \"" + inquiryCheck.НомСпр + "\" уже существует"));
                else
                    refferenceNums.Add(inquiryCheck.НомСпр, personKey);

                // Repeated identity data is checked only when an identity document serial is
                // present.
                if(inquiryCheck.Payer != null && !string.IsNullOrEmpty(inquiryCheck.Payer.PayerULSerialNum))
                {
                    var key = GetPersonDataKey(inquiryCheck);
                    if(personDataKeys.ContainsKey(key))
                        errorLog.Add(ErrorLog.NewError("Отчет",
                                                      string.Format("В отчёте присутствуют данные по разным налогоплательщикам (\"{0}\" и \"{1}\") с одинаковыми данными удостоверения личности \"{2}\"",
                                                                    personKey, personDataKeys[key], inquiryCheck.Payer.PayerULSerialNum)));
                    else
                        personDataKeys.Add(key, personKey);
                }

                // Only the set of distinct codes is read later; the counts themselves are not
                // used.
                string kodNo = inquiryCheck.КодНО;
                if(kodNoTable.Contains(kodNo))
                    kodNoTable[kodNo] = (int)kodNoTable[kodNo] + 1;
                else
                    kodNoTable.Add(kodNo, 1);
            }
            // The 3000-record limit is tested after the loop, so every record is still checked.
            if(inquiryNodeList.Count > 3000)
                errorLog.Add(ErrorLog.NewError("Отчет", "В отчёте содежржится больше 3000 справок"));

            if(kodNoTable.Keys.Count > 1)
                errorLog.Add(ErrorLog.NewError("Отчет", "Все справки в отчете должны быть с одним и тем же значением реквизита Код налогового органа (КодНО)."));
            else
            {
                // With one code such as 7701 and IdPol 7702 from the identifier, the error reports
                // both values. If the identifier did not parse, IdPol is empty and this check is
                // skipped.
                if(kodNoTable.Keys.Count == 1 && !string.IsNullOrEmpty(idPol) && !kodNoTable.ContainsKey(idPol))
                    errorLog.Add(ErrorLog.NewError("ИдФайл", string.Format("Код налогового органа в ИдФайл-е ({0}) не совпадает со значением атрибута КодНО в справках ({1})", idPol, kodNoTable.Keys.Cast<string>().First())));
            }

            // Warnings do not block this step; any Error-level entry does.
            if(errorLog.All(e => e.Level != ErrorLevel.Error))
            {
                ValidatableXmlNode node = new ValidatableXmlNode(schema, fileNode);
                node.Validate();
                errorLog.AddRange(node.ErrorLog);
            }

            return new FastCheckResult(errorLog, properties);
        }

        /// <summary>
        /// With an INN the key is INN#rate, for example 123#13. Without one it is the name, the
        /// identity serial and the rate joined by #. Records for one person with different rates
        /// therefore get different keys.
        /// </summary>
        private static string GetPersonDataKey(Inquiry_5_01 inquiry)
        {
            if(inquiry.Payer == null)
                return ФиоНеЗаполненоИннНеУказан;

            string inn = inquiry.Payer.PayerInn;
            string stavka = inquiry.Info.Ставка;
            string fio = inquiry.Payer.PayerF + " " + inquiry.Payer.PayerI + " " + inquiry.Payer.PayerO;
            string ul = inquiry.Payer.PayerULSerialNum;
            return string.IsNullOrEmpty(inn) ? fio + "#" + ul + "#" + stavka : inn + "#" + stavka;
        }

        /// <summary>
        /// Produces a label like "F I O, ИНН 123.", or uses "не указан" when the INN is empty.
        /// </summary>
        private static string GetPersonData(Inquiry_5_01 inquiry)
        {
            if(inquiry.Payer == null)
                return ФиоНеЗаполненоИннНеУказан;

            return inquiry.Payer.PayerF + " " + inquiry.Payer.PayerI + " " + inquiry.Payer.PayerO + ", ИНН " + (string.IsNullOrEmpty(inquiry.Payer.PayerInn) ? "не указан" : inquiry.Payer.PayerInn) + ".";
        }

        /// <summary>
        /// If several resource names end with the suffix, the first one in manifest order is used.
        /// </summary>
        private static Stream GetResourceStreamThatEndsWith(string name)
        {
            string fileName = Assembly.GetExecutingAssembly().GetManifestResourceNames().First(s => s.EndsWith(name));
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName);
        }

        public const int SourceSizeSchemaValidationLimit = 10 * 1024 * 1024;
    }
}
