/*
 * Collects properties of an answer-on-claim XML document in two passes over one stream. The first
 * pass loads the whole document and pulls signer, payer and referenced file name attributes by
 * XPath, deriving a payer name from them. The second pass streams the document through the
 * inherited reader-based Collect. Both passes write into the shared properties collection that
 * GetProperties returns.
 */
using System.Collections.Specialized;
using System.IO;
using System.Xml;

using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    internal class AnswerOnClaimPropertiesCollector : F5PropertiesCollector
    {
        public AnswerOnClaimPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
        }

        /// <summary>
        /// The stream must be seekable because it is rewound before each pass.
        /// </summary>
        public override NameValueCollection GetProperties(Stream file)
        {
            //выполняем детализированное заполнение
            file.Seek(0, SeekOrigin.Begin);
            var docRdr = new XmlDocument();
            // Cleared so that Load does not resolve external DTDs or entities the document
            // references.
            docRdr.XmlResolver = null;
            docRdr.Load(file);
            Collect(docRdr);

            // Load has read the stream to its end, so it is rewound before the streaming reader
            // starts.
            file.Seek(0, SeekOrigin.Begin);
            using (XmlReader reader = XmlReader.Create(file))
            {
                var relementreader = new XmlRequisiteReaderLegacy(reader, classificationSnapshot.ClassificationTrash, gfv, null);
                Collect(relementreader);
            }
            return properties;
        }

        /// <summary>
        /// Each XPath starts with //, so it takes the first matching attribute anywhere in the
        /// document, and an attribute that is absent yields null.
        /// </summary>
        private void Collect(XmlNode doc)
        {
            AddProperty("КодМРИ", GetNodeValue(doc, "//@КодМРИ"));
            AddProperty("Подписант/ФИО/@Фамилия", GetNodeValue(doc, "//Подписант/ФИО/@Фамилия"));
            AddProperty("Подписант/ФИО/@Имя", GetNodeValue(doc, "//Подписант/ФИО/@Имя"));
            AddProperty("Подписант/ФИО/@Отчество", GetNodeValue(doc, "//Подписант/ФИО/@Отчество"));
            AddProperty("Подписант/@ПрПодп", GetNodeValue(doc, "//Подписант/@ПрПодп"));
            AddProperty("Подписант/СвПред/@НаимДок", GetNodeValue(doc, "//Подписант/СвПред/@НаимДок"));
            AddProperty("НПЮЛ/@НаимОрг", GetNodeValue(doc, "//НПЮЛ/@НаимОрг"));
            AddProperty("НПФЛ/ФИО/@Фамилия", GetNodeValue(doc, "//НПФЛ/ФИО/@Фамилия"));
            AddProperty("НПФЛ/ФИО/@Имя", GetNodeValue(doc, "//НПФЛ/ФИО/@Имя"));
            AddProperty("НПФЛ/ФИО/@Отчество", GetNodeValue(doc, "//НПФЛ/ФИО/@Отчество"));
            AddProperty("@ИмяФайлаДекларации", GetNodeValue(doc, "//@ИмяФайлаДекларации"));
            AddProperty("@ИмяФайлаТребования", GetNodeValue(doc, "//@ИмяФайлаТребования"));
            var payerSurname = properties["НПФЛ/ФИО/@Фамилия"];
            var payerName = properties["НПФЛ/ФИО/@Имя"];
            var payerPatronymic = properties["НПФЛ/ФИО/@Отчество"];
            // Null only when all three parts read back are null; otherwise a missing part becomes
            // an empty string, e.g. surname "A", name null, patronymic "B" gives "A  B".
            string payerFio = (payerSurname == null && payerName == null && payerPatronymic == null)
                ? null
                : payerSurname + " " + payerName + " " + payerPatronymic;
            // The organization name takes precedence, and the individual's name is used only when
            // it is null.
            var payerUlName = properties["НПЮЛ/@НаимОрг"] ?? payerFio;
            AddPayerProperties(
                GetNodeValue(doc, "//НПЮЛ/@ИННЮЛ"),
                GetNodeValue(doc, "//НПФЛ/@ИННФЛ"),
                GetNodeValue(doc, "//НПЮЛ/@КПП"),
                payerUlName);
        }

        /// <summary>
        /// Returns null instead of throwing when the path matches no node.
        /// </summary>
        private static string GetNodeValue(XmlNode node, string xPath)
        {
            return node.SelectSingleNode(xPath)?.Value;
        }
    }
}
