using System;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Appends one child element at the end of a node's children, either by plain name or from a
    /// schema node.
    /// </summary>
    public class CreateTreeNodeOperation : TreeNodeOperation
    {
        private string childNodeName;
        private SchemaTreeNode childSchemaTreeNode;

        /// <summary>
        /// Создает элемент, описывающий добавление в конец дочерних элементов элемента treeNode дочернего элемента, имя которого равно childNodeName. 
        /// При этом новый узел не будет иметь никаких подузлов.
        /// </summary>
        public CreateTreeNodeOperation(DataTreeNode treeNode, string childNodeName)
            : base(treeNode)
        {
            Initialize(childNodeName, null);
        }

        /// <summary>
        /// Создает описание добавления в конец дочерних элементов данного элемента ребенка, имя которого равно имени переданного узла схемы, при этом подузлы создаются в соответствии с переданным узлом схемы.
        /// </summary>
        public CreateTreeNodeOperation(DataTreeNode treeNode, SchemaTreeNode childSchemaTreeNode)
            : base(treeNode)
        {
            Initialize(null, childSchemaTreeNode);
        }

        public CreateTreeNodeOperation(DataTree dataTree, XmlElement operationElement)
            : base(dataTree, operationElement)
        {
            Initialize(operationElement.GetAttribute("childName"), null);
        }

        public DataTreeNode ChildTreeNode { get; private set; }

        public override void Do()
        {
            // Exactly one source is set by each constructor; a replayed description whose
            // childName attribute is absent yields an empty name, not null.
            if (childSchemaTreeNode == null && childNodeName == null)
                throw new Exception("Необходимо указать имя ребенка или соответствующий узел схемы.");

            XmlElement childNode = null;
            if (childSchemaTreeNode != null)
            {
                // Virtual schema nodes have no data element and cannot be placed in the data tree.
                if (childSchemaTreeNode.Virtual)
                    throw new Exception(string.Format("Попытка добавить в дерево данных '{0}' виртуальный узел '{1}'", DataXmlElement.treeNode.XPath, childSchemaTreeNode.GetAttribute("name")));

                childNode = DataXmlElement.OwnerDocument.CreateElement(childSchemaTreeNode.DataNodeName);
                // Passing the schema node lets the element build its sub-nodes from that schema
                // node; the name-only branch creates an empty child.
                DataXmlElement.AppendChild(childNode, childSchemaTreeNode);
            }
            else if (childNodeName != null)
            {
                childNode = DataXmlElement.OwnerDocument.CreateElement(childNodeName);
                DataXmlElement.AppendChild(childNode);
            }

            ChildTreeNode = DataTreeNode.CreateTreeNode(treeNode.DataTree, childNode);
        }

        public override void Undo()
        {
            // Removes the node created by the last Do, so Undo must follow a successful Do.
            // It is removed directly, so nothing new is recorded in the active transaction.
            ChildTreeNode.dataXmlElement.Remove();
        }

        protected override void FillXmlDescription(XmlElement xmlElement)
        {
            base.FillXmlDescription(xmlElement);
            // Only the name is recorded, so a replay never recreates schema-driven sub-nodes.
            xmlElement.SetAttribute("childName", ChildTreeNode.Name);
        }

        private void Initialize(string childNodeName, SchemaTreeNode childSchemaTreeNode)
        {
            this.childNodeName = childNodeName;
            this.childSchemaTreeNode = childSchemaTreeNode;
        }
    }
}
