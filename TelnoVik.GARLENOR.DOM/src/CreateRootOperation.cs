using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Creates the document element of the tree; it can be replayed from its XML description but
    /// never undone.
    /// </summary>
    internal class CreateRootOperation : DataTree.TreeOperation
    {
        private string childNodeName;

        public CreateRootOperation(DataTree dataTree, string childNodeName)
            : base(dataTree)
        {
            Initialize(childNodeName);
        }

        public CreateRootOperation(DataTree dataTree, XmlElement operationElement)
            : base(dataTree)
        {
            // Replay form: reads the root name from the <node name="..."/> child written by
            // FillXmlDescription.
            Initialize(((XmlElement)operationElement.SelectSingleNode("node")).GetAttribute("name"));
        }

        public DataTreeNode RootNode { get; private set; }

        public override void Do()
        {
            DataXmlDocument doc = DataXmlDocument;
            var root = (DataXmlElement)doc.CreateElement(childNodeName);
            doc.AppendChild(root);
            RootNode = DataTreeNode.CreateTreeNode(DataTree, root);

            // При каждом создании дерева проставлять корню атрибут @schema является менее эффективным способом записи необходимой информации в дерево, чем однократный вызов UpdateReferences,
            // когда, помимо указания в дереве имени соответствующей формы, удается еще и обновлять информацию о связях дерева с проводками.
            // Однако в некоторых случаях UpdateReferences вызываться не может, поэтому следующий код проставляет  атрибут @schema в каждом дереве
            TelnoVik.GARLENOR.DOM.Storage.Schema.Schema schema = DataTree.CorrespondingSchema;
            // Sets @schema on every new root, because UpdateReferences cannot always run to record
            // the form name.
            if (schema != null) RootNode.PutAttribute("schema", schema.Name);
        }

        public override void Undo()
        {
            throw new System.NotImplementedException("Создание корня невозможно откатить.");
        }

        protected override void FillXmlDescription(XmlElement xmlElement)
        {
            base.FillXmlDescription(xmlElement);
            XmlElement nodeElement = xmlElement.OwnerDocument.CreateElement("node");
            xmlElement.AppendChild(nodeElement);
            // Needs Do to have run first, since RootNode is null before then.
            nodeElement.SetAttribute("name", RootNode.Name);
        }

        private void Initialize(string childNodeName)
        {
            this.childNodeName = childNodeName;
        }
    }
}
