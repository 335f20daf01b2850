/*
 * Turns a 2-НДФЛ file stream into a DataTree, document properties and an ErrorLog, wrapped in an
 * Ndfl2LoadResult. The stream is read twice. First Ndfl2Document validates it and extracts header
 * facts such as the reporting year. Then it is rewound and loaded into an XmlDocument, which is
 * checked for known errors, flattened, renamed to the schema spelling and fed to the DataTree. The
 * errorLog field is created once per instance and collects findings across these steps, and
 * filling stops at the first stage that records problems.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Loader
    {
        /// <summary>
        /// is2006 states which format the caller expects. A file with reporting year 2005 must come
        /// with false, and any other year with true. Otherwise an Error-level entry is added, but
        /// the parsed result is still returned. For example, year 2007 with is2006 false reports
        /// the 2005-format mismatch.
        /// </summary>
        public Ndfl2LoadResult Load(Stream source, bool is2006)
        {
            Ndfl2Document ndfl2Document;
            Ndfl2LoadResult result = Load(source, out ndfl2Document);
            // A null document means a syntax failure has already been logged, so there is no year
            // to compare.
            if (ndfl2Document == null)
                return result;
            if (ndfl2Document.ReportingYear == 2005 && is2006)
                result.ErrorLog.Add(new Error(
                                        "Принимаемый файл не соответствует формату 2-НДФЛ 2006-2007. Возможно, файл сформирован по формату 2-НДФЛ 2005.",
                                        new StringErrorSource(""),
                                        ErrorLevel.Error));
            else if (ndfl2Document.ReportingYear != 2005 && !is2006)
                result.ErrorLog.Add(new Error(
                                        "Принимаемый файл не соответствует формату 2-НДФЛ 2005. Возможно, файл сформирован по формату 2-НДФЛ 2006-2007.",
                                        new StringErrorSource(""),
                                        ErrorLevel.Error));

            return result;
        }

        public Ndfl2LoadResult Load(Stream source)
        {
            Ndfl2Document ndfl2Document;
            return Load(source, out ndfl2Document);
        }

        /// <summary>
        /// The out parameter exposes the parsed header so the overload above can compare years. It
        /// stays null when parsing fails.
        /// </summary>
        private Ndfl2LoadResult Load(Stream source, out Ndfl2Document ndfl2Document)
        {
            ndfl2Document = null;
            try
            {
                ndfl2Document = new Ndfl2Document(source);
                if (ndfl2Document.InnKppDoesNotEqalsIdDoc)
                    errorLog.Add(new Error("ИНН-КПП в ИдФайл не совпадают с ИНН-КПП в первой справке.",
                                                new StringErrorSource("НДФЛ2"),
                                                ErrorLevel.Error));
            }
            catch (Ndfl2DocumentException exception)
            {
                errorLog.Add(new Error("Синтаксическая ошибка: " + exception.Message,
                                            new StringErrorSource(""),
                                            ErrorLevel.Error));
                // After a syntax failure the result carries only the log, and DataTree and
                // properties are null.
                return new Ndfl2LoadResult(null, null, errorLog);
            }
            // Parsing has read the stream forward, so it is rewound for the DOM load. This needs a
            // seekable stream.
            source.Seek(0, SeekOrigin.Begin);
            // The reporting year decides which embedded format schema the tree is built against.
            Schema schema = new SchemaLoader().LoadSchemaFromResources(ndfl2Document);
            return Load(LoadXml(source), schema, ndfl2Document);
        }

        private Ndfl2LoadResult Load(XmlElement rootFileElement, Schema schema, Ndfl2Document ndfl2Document)
        {
            var dataTree = new DataTree(schema);
            FillDataTree(dataTree, schema, rootFileElement);
            return new Ndfl2LoadResult(dataTree, new Ndfl2DocumentProperties().Build(ndfl2Document), errorLog);
        }

        private void FillDataTree(DataTree dataTree, Schema schema, XmlElement rootFileElement)
        {
            // Known-error checks run on the raw XML before any conversion. Any entry in the log,
            // warning or error, ends the fill here, including the ИНН-КПП mismatch logged earlier.
            errorLog.AddRange(CheckForKnownErrors(rootFileElement));
            if (errorLog.Count > 0)
                return;
            // Leaf text is moved into a value attribute before renaming, because CorrectNodeNames
            // rebuilds elements and copies only that attribute and child elements.
            ConvertTextNodesToValues(rootFileElement);
            // The log is replaced by one started on the tree, so renaming findings are collected
            // there. The finally block makes sure StopErrorLog runs even if renaming throws.
            errorLog = dataTree.StartErrorLog();
            XmlElement correctedRootElement;
            try
            {
                correctedRootElement = CorrectNodeNames(rootFileElement, CollectNodeNames(schema));
            }
            finally
            {
                dataTree.StopErrorLog(errorLog);
            }
            // Renaming warnings alone do not stop loading. Only Error-level entries do, such as an
            // element name absent from the schema.
            if (errorLog.CreateGroupByLevelSet()[ErrorLevel.Error].Count != 0)
                return;
            SetSchemaCorrespondence(correctedRootElement);

            try
            {
                // The tree parses the corrected XML text. An element it cannot match surfaces as
                // CorrespondenceException and becomes an error carrying that element's path.
                dataTree.LoadXml(correctedRootElement.OuterXml);
            }
            catch (GARLENOR.DOM.Storage.DataTree.CorrespondenceException exc)
            {
                errorLog.Add(new Error("В принимаемых данных обнаружен узел, отсутствующий в описании формата",
                                            new StringErrorSource(GetElementPath(exc.WrongElement)),
                                            ErrorLevel.Error));
            }
        }

        private static XmlElement LoadXml(Stream source)
        {
            var xmlDocument = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(source);
            return xmlDocument.DocumentElement;
        }

        private static ErrorLog CheckForKnownErrors(XmlElement rootFileElement)
        {
            return new KnownNdfl2Errors().Check(rootFileElement);
        }

        private static string GetElementPath(XmlElement element)
        {
            var path = new StringBuilder("");
            // Each ancestor name is inserted at the front, so the path reads from the root down,
            // e.g. "/НДФЛ2/Справка".
            for (XmlElement node = element; node != null; node = (XmlElement)node.SelectSingleNode("parent::*"))
                path.Insert(0, "/" + node.LocalName);
            return path.ToString();
        }

        /// <summary>
        /// Rebuilds the element tree recursively with schema-spelled names in the same owner
        /// document. An unknown name is logged as an error, and the original element is returned
        /// with its subtree unchanged. A name whose spelling differs is replaced and logged as a
        /// warning: "иннфл" upper-cases to ИННФЛ and, if the schema has ИННФЛ, becomes that.
        /// Attributes other than value are not carried over.
        /// </summary>
        private XmlElement CorrectNodeNames(XmlElement fileElement, NameValueCollection nodeNames)
        {
            string correctName = GetCorrectName(nodeNames, fileElement.Name);
            if (correctName == null)
            {
                errorLog.Add(new Error("В принимаемых данных обнаружен узел, отсутствующий в описании формата",
                                            new StringErrorSource(GetElementPath(fileElement)),
                                            ErrorLevel.Error));
                return fileElement;
            }
            if (fileElement.Name != correctName)
                errorLog.Add(new Error("Неверное наименование элемента",
                                            new FileElementErrorSource(
                                                    "Вместо " + fileElement.Name + " должно быть " +
                                                    correctName),
                                            ErrorLevel.Warning));
            XmlElement correctedElement = fileElement.OwnerDocument.CreateElement(correctName);
            correctedElement.SetAttribute("value", fileElement.GetAttribute("value"));

            foreach (XmlElement childElement in fileElement.SelectNodes("child::*"))
                correctedElement.AppendChild(CorrectNodeNames(childElement, nodeNames));
            return correctedElement;
        }

        private static string GetCorrectName(NameValueCollection nodeNames, string incorrectName)
        {
            // The lookup ignores letter case because keys are stored upper-cased. A missing key
            // yields null.
            return nodeNames[incorrectName.ToUpper()];
        }

        private static NameValueCollection CollectNodeNames(Schema formatSchema)
        {
            var nodeNames = new NameValueCollection();
            // Every format:node in the schema adds its data node name, keyed in upper case, so
            // file names in any letter case map back to the exact schema spelling.
            foreach (SchemaTreeNode node in formatSchema.RootNode.GetNodeList("descendant-or-self::format:node"))
            {
                string dataNodeName = node.DataNodeName;
                nodeNames[dataNodeName.ToUpper()] = dataNodeName;
            }
            // These two keys map names spelled with a single М, in any letter case, to the
            // schema's ЗачСуммПЛ and УдСуммПЛ.
            nodeNames.Add("ЗАЧСУМПЛ", "ЗачСуммПЛ");
            nodeNames.Add("УДСУМПЛ", "УдСуммПЛ");
            return nodeNames;
        }

        private static void SetSchemaCorrespondence(XmlElement xmlElement)
        {
            xmlElement.SetAttribute("schema", "2ndfl_4.0_format");
        }

        private static void ConvertTextNodesToValues(XmlElement fileElement)
        {
            // Only elements without element children change. Their text becomes the value
            // attribute and is cleared, e.g. an ИННФЛ element with text 123 ends up empty with
            // value="123".
            foreach (XmlElement element in fileElement.SelectNodes("descendant::*[not(child::*)]"))
            {
                element.SetAttribute("value", element.InnerText);
                element.InnerText = "";
            }
        }

        private ErrorLog errorLog = new ErrorLog();
    }
}
