/*
 * Writes a DataTree out as a windows-1251 2-НДФЛ XML file. Save renumbers the НомДок of each
 * ИнфЧаст in the tree, then builds a new XmlDocument whose elements carry their values as text.
 * The file is stored under a name composed from the tree's header nodes, which the nested wrapper
 * reads, so the tree must contain the СлЧаст paths it queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Saver
    {
        public Saver(DataTree dataTree)
        {
            dataTreeWrapper = new DataTreeWrapper(dataTree);
        }

        public string FileName { get { return dataTreeWrapper.FileName; } }

        public string ИдПол { get { return dataTreeWrapper.ИдПол; } }

        public string ИНН { get { return dataTreeWrapper.ИНН; } }

        public string КПП { get { return dataTreeWrapper.КПП; } }

        /// <summary>
        /// startingNumber continues numbering across several saved files. The returned finishNumber
        /// is the next free number to pass to the following Save.
        /// </summary>
        public FileInfo Save(DirectoryInfo targetDirectory, int startingNumber, out int finishNumber)
        {
            finishNumber = RenumberPersonalNodes(startingNumber);
            return SaveDocument(PrepareXmlDocument(), targetDirectory, FileName);
        }

        /// <summary>
        /// Renumbering changes the tree itself, so the new values remain after saving. Starting at
        /// 5 with three ИнфЧаст gives 5, 6 and 7 and returns 8. With none it returns 5 unchanged.
        /// </summary>
        private int RenumberPersonalNodes(int startingNumber)
        {
            List<DataTreeNode> infParts = dataTreeWrapper.RootNode.GetNodeList("ИнфЧаст");
            for (int i = 0; i < infParts.Count; i++)
                infParts[i].GetSingleNode("ОбщСвИЧ/ИдДок/НомДок").Value = (startingNumber + i).ToString();
            return startingNumber + infParts.Count;
        }

        private static FileInfo SaveDocument(XmlDocument document, DirectoryInfo targetDirectory, string fileName)
        {
            var fileInfo = new FileInfo(Path.Combine(targetDirectory.FullName, fileName));
            // An existing file is overwritten, and the text is encoded in code page 1251 to match
            // the declaration written into the document.
            using (var writer = new StreamWriter(fileInfo.FullName, false, Encoding.GetEncoding(1251)))
            {
                document.Save(writer);
            }
            return fileInfo;
        }

        private XmlDocument PrepareXmlDocument()
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration(@"1.0", @"windows-1251", string.Empty));
            xmlDocument.AppendChild(xmlDocument.CreateElement(dataTreeWrapper.RootNode.Name));
            // Sets noNamespaceSchemaLocation in the XML Schema instance namespace to a fixed
            // schema file name.
            xmlDocument.DocumentElement.SetAttribute("noNamespaceSchemaLocation",
                                                   "http://www.w3.org/2001/XMLSchema-instance",
                                                   @"ДОХОД_2НДФЛ_01.xsd");
            SaveNode(dataTreeWrapper.RootNode, xmlDocument.DocumentElement);
            return xmlDocument;
        }

        /// <summary>
        /// Mirrors the tree recursively. A non-empty value becomes a text node placed before the
        /// child elements, and an empty value gives an element with no text. This reverses Loader's
        /// move of leaf text into value attributes.
        /// </summary>
        private static void SaveNode(DataTreeNode sourceNode, XmlElement destinationElement)
        {
            if (!string.IsNullOrEmpty(sourceNode.Value))
                destinationElement.AppendChild(destinationElement.OwnerDocument.CreateTextNode(sourceNode.Value));
            foreach (DataTreeNode childNode in sourceNode.GetNodeList("child::*"))
            {
                XmlElement childElement = destinationElement.OwnerDocument.CreateElement(childNode.Name);
                destinationElement.AppendChild(childElement);
                SaveNode(childNode, childElement);
            }
        }

        private class DataTreeWrapper
        {
            public DataTreeWrapper(DataTree dataTree)
            {
                this.dataTree = dataTree;
            }

            public string ИНН
            {
                get
                {
                    DataTreeNode sender = dataTree.RootNode.GetSingleNode(@"СлЧаст/СвОтпр/Отправитель");
                    // A sender without a ЮЛ node is treated as a person, so its ИНН comes from
                    // ФЛ/ИННФЛ.
                    return sender.GetSingleNode("ЮЛ") == null ? sender.GetSingleNode("ФЛ/ИННФЛ").Value : sender.GetSingleNode("ЮЛ/ИННЮЛ").Value;
                }
            }

            public string КПП
            {
                get
                {
                    DataTreeNode sender = dataTree.RootNode.GetSingleNode(@"СлЧаст/СвОтпр/Отправитель");
                    // A person has no КПП, so the empty string leaves only the ИНН in that part of
                    // the file name.
                    return sender.GetSingleNode("ЮЛ") == null ?
                               string.Empty : sender.GetSingleNode("ЮЛ/КПП").Value;
                }
            }

            public string FileName
            {
                get
                {
                    // Builds ДОХОД_2НДФЛ_{ИдПол}_{ИНН}{КПП}_{date}_{GUID}.xml, the same layout
                    // Ndfl2Document2006 parses from ИдФайл. Dots are removed from Дата so only its
                    // digits appear.
                    DataTreeNode idFileNode = dataTree.RootNode.GetSingleNode(@"СлЧаст/ОбщСвСЧ/ИдФайл");
                    const string docIdFormat = @"ДОХОД_2НДФЛ_{0}_{1}{2}_{3}_{4}.xml";
                    string fileCreationDateString = idFileNode.GetSingleNode(@"Дата").Value.Replace(".", string.Empty);
                    string docId = idFileNode.GetSingleNode(@"GUID").Value;
                    return string.Format(docIdFormat, ИдПол, ИНН, КПП, fileCreationDateString, docId);
                }
            }

            public string ИдПол
            {
                get { return dataTree.RootNode.GetSingleNode(@"СлЧаст/ОбщСвСЧ/ИдПол").Value; }
            }

            public DataTreeNode RootNode
            {
                get { return dataTree.RootNode; }
            }

            private readonly DataTree dataTree;
        }

        private readonly DataTreeWrapper dataTreeWrapper;
    }
}
