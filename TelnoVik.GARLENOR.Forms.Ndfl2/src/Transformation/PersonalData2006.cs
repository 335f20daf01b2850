/*
 * Collects one taxpayer's data from one or more source certificates into a detached XML element,
 * then rebuilds it under a destination data tree. SaveSourcePersonalData can run once per
 * certificate. It stores the person block only the first time and groups income and deductions
 * under a container chosen by the tax rate. Element names are passed through the renamings table
 * along the way. LoadPersonalDataToDestination should run after all saves: it copies the stored
 * tree into the destination, skipping elements the schema does not know, and then creates every
 * required node that is still absent.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
    internal class PersonalData2006 : PersonalData
    {
        public PersonalData2006(XmlDocument personalDataStoreDoc)
        {
            this.personalDataStoreDoc = personalDataStoreDoc;
            // The shared document creates this element but it is never appended to that document,
            // so only this instance reaches it.
            dНалогоплательщик = personalDataStoreDoc.CreateElement(@"Данные_о_налогоплательщике");
        }

        public void SaveSourcePersonalData(DataTreeNode sСправка)
        {
            // Person details are copied only for the first certificate; later certificates for the
            // same key add only income data.
            if (dНалогоплательщик.SelectSingleNode("ФизЛицо") == null)
            {
                var физЛицо = (XmlElement)dНалогоплательщик.AppendChild(personalDataStoreDoc.CreateElement("ФизЛицо"));
                SaveData(физЛицо, sСправка.GetSingleNode("ПолучДох"));
                if (sСправка.GetSingleNode("ИстДох//ОКАТО") != null)
                    SetValue(физЛицо, "ОКАТО", sСправка.GetSingleNode("ИстДох//ОКАТО").Value);
            }

            var свДохСтав = sСправка.GetSingleNode(@"СвДохСтав");

            var ставка = свДохСтав.GetSingleNode(@"Ставка");
            // Certificates with the same rate integer share one container through GetOrCreate, so
            // their data accumulates in one place.
            var вычетнаяСводнаяОбластьн = GetOrCreate(dНалогоплательщик, GetIncomeNodeName(ставка.IntValue));
            var доходы = GetOrCreate(вычетнаяСводнаяОбластьн, @"Доходы");
            SetValue(доходы, @"Ставка", ставка.Value);
            foreach (var node in свДохСтав.GetNodeList(@"ДохВыч"))
            {
                // Each ДохВыч entry is appended rather than looked up, so entries from several
                // certificates sit side by side. Repeated child names inside one entry collapse to
                // the last value.
                var child = (XmlElement)доходы.AppendChild(personalDataStoreDoc.CreateElement(node.Name));
                foreach (var grand in node.GetNodeList("child::*"))
                    SetValue(child, grand.Name, grand.Value);
            }

            var стандИмущВычет = GetOrCreate(вычетнаяСводнаяОбластьн, @"СтандИмущВычет");
            // Rights from standard and property deductions are merged into one list, with a new
            // ПравоВыч per source node.
            foreach (var node in свДохСтав.GetNodeList(@"СтандВыч/ПравоВыч | ИмущВыч/ПравоВыч"))
                SaveData((XmlElement)стандИмущВычет.AppendChild(personalDataStoreDoc.CreateElement(@"ПравоВыч")), node);

            foreach (var node in свДохСтав.GetNodeList(@"ИмущВыч/НомерУвед | ИмущВыч/ДатаУвед | ИмущВыч/ИФНСУвед | СтандВыч/СумСтНалВыч | ИмущВыч/СумИмуВыч"))
                SetValue(стандИмущВычет, renamings.ContainsKey(node.Name) ? renamings[node.Name] : node.Name, node.Value);

            var сГДНалПер = GetOrCreate(вычетнаяСводнаяОбластьн, "СГДНалПер");
            // SaveData appends children without merging, so a second certificate with the same
            // rate adds another set of children under this element.
            SaveData(сГДНалПер, свДохСтав.GetSingleNode("СГДНалПер"));
        }

        public void LoadPersonalDataToDestination(DataTreeNode destinationParentNode)
        {
            var destinationNode = destinationParentNode.CreateChildNode(destinationParentNode.CorrespondingSchemaTreeNode.FindChildNodeByDataName("Данные_о_налогоплательщике"));
            LoadData(destinationNode, dНалогоплательщик);
            EnsureNecessaryNodesExist(destinationNode);
        }

        /// <summary>
        /// Returns the first child with this name, creating it first when there is none.
        /// </summary>
        private XmlElement GetOrCreate(XmlElement parent, string elementName)
        {
            if (parent.SelectSingleNode(elementName) == null)
                parent.AppendChild(personalDataStoreDoc.CreateElement(elementName));
            return (XmlElement)parent.SelectSingleNode(elementName);
        }

        private void SetValue(XmlElement parent, string elementName, string value)
        {
            var child = GetOrCreate(parent, elementName);
            // The value is stored as the value attribute, replacing any earlier value.
            child.SetAttribute(@"value", value);
        }

        private readonly XmlElement dНалогоплательщик;
        private readonly XmlDocument personalDataStoreDoc;

        /// <summary>
        /// Maps source element names to stored names. For example, Корпус becomes Корп and Кварт
        /// becomes Квартира. StringDictionary matches keys without regard to case.
        /// </summary>
        private static readonly StringDictionary renamings = new StringDictionary
            {
                {@"АдрМЖРФ", @"АдрРФ"},
                {@"АдрИНО", @"АдрИно"},
                {@"Корпус", @"Корп"},
                {@"Кварт", @"Квартира"},
                {@"СерНомДок", @"СерНом"},
                {@"КодВычет", @"КодВыч"},
                {@"ИФНСУвед", @"ИФНС"},
                {@"ВозврСуммПЛ", @"ВозврИФНСПЛ"},
            };
        private static void EnsureNecessaryNodesExist(DataTreeNode destinationNode)
        {
            // The query is deferred, so each required name is checked just before its subtree is
            // created.
            var necessaryNames = destinationNode.CorrespondingSchemaTreeNode.ChildDataNodes.Where(child => !child.Optional).Select(child => child.DataNodeName)
                 .Where(name => destinationNode.GetSingleNode(name) == null);
            foreach (var name in necessaryNames)
                destinationNode.CreateSubtree(name);
            // The recursion also visits children created just above.
            foreach (var child in destinationNode.GetNodeList("child::*"))
                EnsureNecessaryNodesExist(child);
        }

        private static void LoadData(DataTreeNode destinationNode, XmlElement sourceElement)
        {
            foreach (XmlElement childXmlNode in sourceElement.SelectNodes("child::*"))
            {
                var childSchema = destinationNode.CorrespondingSchemaTreeNode.FindChildNodeByDataName(childXmlNode.LocalName);
                if (childSchema == null)
                    continue;
                var childNode = destinationNode.CreateChildNode(childSchema);
                // GetAttribute returns an empty string when the attribute is absent.
                childNode.Value = childXmlNode.GetAttribute("value");
                LoadData(childNode, childXmlNode);
            }
        }

        private void SaveData(XmlElement destination, DataTreeNode source)
        {
            destination.SetAttribute(@"value", source.Value);
            foreach (DataTreeNode sNode in source.GetNodeList("child::*"))
            {
                // Every nested name is renamed on the way in, so stored elements already carry the
                // destination naming.
                var name = renamings.ContainsKey(sNode.Name) ? renamings[sNode.Name] : sNode.Name;
                var newChild = (XmlElement)destination.AppendChild(personalDataStoreDoc.CreateElement(name));
                SaveData(newChild, sNode);
            }
        }
    }
}
