/*
 * Keeps an XML data document bound to a schema tree. Elements come from CreateElement as
 * DataXmlElement, and each is matched to a SchemaTreeNode when the document is loaded or when
 * elements are appended. Loading parses the XML, may fetch a schema factory named by the root's
 * schema attribute, then walks the data tree top-down, binding each element. The schema-aware
 * appends place a child among its siblings in schema order rather than at the end. Document insert
 * and remove events go to the elements, so each keeps a 1-based TreeNodeNumber within its run of
 * same-named siblings.
 */
using System;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM.Storage
{
    public class DataXmlDocument : XmlDocument
    {
        /// <summary>
        /// Schema document in use; LoadSchemaFactory can replace it with one fetched from a schema
        /// store.
        /// </summary>
        private Schema.SchemaXmlDocument schemaXmlDocument;

        public DataXmlDocument(Schema.SchemaXmlDocument schemaXmlDocument)
        {
            this.schemaXmlDocument = schemaXmlDocument;
            // Wired once here; the handlers forward to DataXmlElement so sibling numbering and the
            // cached previous sibling follow every insert and removal.
            NodeInserted += DataXmlDocument_OnNodeInserted;
            NodeInserting += DataXmlDocument_OnNodeInserting;
            NodeRemoving += DataXmlDocument_OnNodeRemoving;
        }

        /// <summary>
        /// Reached through schemaXmlDocument.ParentSchema; the appends and SetCorrespondence skip
        /// schema binding when it is null.
        /// </summary>
        private Schema.Schema NewSchema
        {
            get { return Maybe.Return(schemaXmlDocument, doc => doc.ParentSchema); }
        }

        /// <summary>
        /// The casts to DataXmlElement elsewhere in this file depend on every element made here
        /// being of that type.
        /// </summary>
        public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
        {
            return new DataXmlElement(prefix, localName, namespaceURI, this);
        }

        public SchemaFactory Load(string filename, SchemaStore schemaStore)
        {
            this.Load(filename);
            return LoadSchemaFactory(schemaStore);
        }

        public SchemaFactory LoadXml(string xml, SchemaStore schemaStore)
        {
            base.LoadXml(xml);
            return LoadSchemaFactory(schemaStore);
        }

        public override XmlNode AppendChild(XmlNode newChild)
        {
            var dataChild = newChild as DataXmlElement;
            // A root element is searched from the parent of RootDataNode, so it is expected to
            // match RootDataNode itself or a node reached through virtual nodes.
            if (NewSchema != null && dataChild != null)
                dataChild.CreateCorrespondence_WalkOverSchema(NewSchema.RootDataNode.Parent);
            return base.AppendChild(newChild);
        }

        public XmlNode AppendChild(XmlNode newChild, Schema.SchemaTreeNode schemaTreeNode)
        {
            // The caller names the schema node; unlike DataXmlElement.AppendChild, no check is
            // made that it fits.
            if (NewSchema != null)
                schemaTreeNode.SetCorrespondence((DataXmlElement)newChild);
            return (DataXmlElement)base.AppendChild(newChild);
        }

        /// <summary>
        /// Builds a relative XPath from source to destination by element name. Both ancestor chains
        /// are collected leaf-first and their common top is trimmed; each remaining source step
        /// becomes '..' and each destination step a name. Example: a/b/c to a/b/d gives [c,b,a] and
        /// [d,b,a], trimmed to [c] and [d], so './../d' becomes '../d'. Steps are compared by Name
        /// only, not by position.
        /// </summary>
        public static string GetXPath(DataXmlElement source, DataXmlElement destination)
        {
            var sourcePathList = new System.Collections.Generic.List<string>();
            for (var e = source; e != null; e = e.ParentNode as DataXmlElement)
                sourcePathList.Add(e.Name);

            var destPathList = new System.Collections.Generic.List<string>();
            for (var e = destination; e != null; e = e.ParentNode as DataXmlElement)
                destPathList.Add(e.Name);

            var sourceIdx = sourcePathList.Count - 1;
            var destIdx = destPathList.Count - 1;
            while (sourceIdx >= 0 && destIdx >= 0 && sourcePathList[sourceIdx] == destPathList[destIdx])
            {
                sourcePathList.RemoveAt(sourceIdx--);
                destPathList.RemoveAt(destIdx--);
            }

            var sb = new System.Text.StringBuilder(".");
            for (var i = 0; i < sourcePathList.Count; ++i)
                sb.Append("/..");
            for (var i = destPathList.Count - 1; i >= 0; --i)
                sb.Append("/" + destPathList[i]);

            var result = sb.ToString();
            // Only a leading './' is dropped; equal paths leave a bare '.'.
            if (result.StartsWith("./"))
                result = result.Substring(2);

            return result;
        }

        /// <summary>
        /// Only with a store and no bound schema: the root's schema attribute selects a factory,
        /// and its new schema tree's document replaces schemaXmlDocument, so NewSchema is set
        /// before SetCorrespondence runs.
        /// </summary>
        private SchemaFactory LoadSchemaFactory(SchemaStore schemaStore)
        {
            SchemaFactory schemaFactory = null;
            if (schemaStore != null && NewSchema == null)
                schemaFactory = Maybe.Do(
                    schemaStore.GetSchemaFactory(Maybe.Return(DocumentElement, e => e.GetAttribute("schema"))),
                    f => schemaXmlDocument = f.CreateSchemaTree().Document
                    );
            SetCorrespondence();
            return schemaFactory;
        }

        private void SetCorrespondence()
        {
            if (NewSchema == null)
                return;
            var treeNode = (DataXmlElement)DocumentElement;
            var schemaTreeNode = NewSchema.RootDataNode;
            // The root is bound only when its local name equals RootDataNode's data name.
            if (schemaTreeNode.DataNodeName == Maybe.Return(treeNode, n => n.LocalName))
                schemaTreeNode.SetCorrespondence(treeNode);
            CreateCorrespondence_WalkOverData(treeNode);
        }

        private static void CreateCorrespondence_WalkOverData(DataXmlElement treeNode)
        {
            // Only DataXmlElement children are walked; text or comment children are skipped
            // here.
            foreach (var node in treeNode.ChildNodes.OfType<DataXmlElement>())
            {
                // Each child searches below its parent's schema node, so parents must be bound
                // before their children.
                node.CreateCorrespondence_WalkOverSchema(treeNode.CorrespondingSchemaTreeNode);
                CreateCorrespondence_WalkOverData(node);
            }
        }

        private static void DataXmlDocument_OnNodeInserted(object sender, XmlNodeChangedEventArgs evtArgs)
        {
            // Non-element nodes reach Maybe.Do as null here and in the two handlers below.
            Maybe.Do(evtArgs.Node as DataXmlElement, n => n.OnNodeInserted());
        }

        private static void DataXmlDocument_OnNodeRemoving(object sender, XmlNodeChangedEventArgs evtArgs)
        {
            Maybe.Do(evtArgs.Node as DataXmlElement, n => n.OnNodeRemoving());
        }

        private static void DataXmlDocument_OnNodeInserting(object sender, XmlNodeChangedEventArgs evtArgs)
        {
            Maybe.Do(evtArgs.Node as DataXmlElement, n => n.OnNodeInserting(evtArgs));
        }
    }

    /// <summary>
    /// Element that records the SchemaXmlElement it matches and its 1-based position among adjacent
    /// same-named siblings.
    /// </summary>
    public class DataXmlElement : XmlElement
    {
        public DataTreeNode treeNode;
        /// <summary>
        /// Set before insertion to the parent's last child; this is the right answer when the node
        /// is appended at the end.
        /// </summary>
        private XmlNode previousSiblingCandidate;

        public DataXmlElement(string prefix, string localName, string namespaceURI, XmlDocument doc) : base(prefix, localName, namespaceURI, doc)
        {
        }

        public Schema.SchemaXmlElement CorrespondingSchemaXmlElement { get; set; }

        public Schema.SchemaTreeNode CorrespondingSchemaTreeNode
        {
            get { return Maybe.Return(CorrespondingSchemaXmlElement, e => e.treeNode); }
        }

        public int TreeNodeNumber { get; private set; }

        public override XmlNode PreviousSibling
        {
            get
            {
                // The candidate is kept only while its NextSibling is still this node; otherwise
                // the base lookup replaces it.
                if (previousSiblingCandidate == null || previousSiblingCandidate.NextSibling != this)
                    previousSiblingCandidate = base.PreviousSibling;
                return previousSiblingCandidate;
            }
        }

        public void CreateCorrespondence_WalkOverSchema(Schema.SchemaTreeNode schemaTreeNode)
        {
            // Throws CorrespondenceException when neither a direct child nor a node under virtual
            // children matches.
            if (!CreateCorrespondence_WalkOverSchema_Recursive(schemaTreeNode))
                throw new DataTree.CorrespondenceException(this);
        }

        public DataXmlElement InsertBefore(DataXmlElement childNode, DataXmlElement beforeChildNode)
        {
            return (DataXmlElement)base.InsertBefore(childNode, beforeChildNode);
        }

        public void Remove()
        {
            ParentNode.RemoveChild(this);
        }

        public override XmlNode AppendChild(XmlNode newChild)
        {
            // With no bound schema node the child is appended plainly; otherwise it is bound and
            // placed in schema order.
            if (CorrespondingSchemaTreeNode == null)
                return base.AppendChild(newChild);
            ((DataXmlElement)newChild).CreateCorrespondence_WalkOverSchema(CorrespondingSchemaTreeNode);
            return InsertAfter(newChild);
        }

        public XmlNode AppendChild(XmlNode newChild, Schema.SchemaTreeNode schemaTreeNode)
        {
            if (CorrespondingSchemaTreeNode == null)
                return base.AppendChild(newChild);
            // Every schema node between the child's schema parent and this element's schema node
            // must be virtual; a real node in between means the child belongs under another
            // element.
            for (var n = schemaTreeNode.Parent; n != CorrespondingSchemaTreeNode; n = n.Parent)
                if (!n.Virtual)
                    throw new InvalidOperationException("Попытка добавить узел, отстутствующий в схеме.\nУзел: " + newChild.OuterXml + "\nДобавить в: " + OuterXml);
            schemaTreeNode.SetCorrespondence((DataXmlElement)newChild);
            return InsertAfter(newChild);
        }

        public DataXmlElement ImportChild(DataXmlElement childElement, bool deep)
        {
            // Copies shallowly and binds to the source's schema node; element children then go one
            // by one through the same ordered append.
            var importedNode = (DataXmlElement)AppendChild(OwnerDocument.ImportNode(childElement, false), childElement.CorrespondingSchemaTreeNode);
            if (deep)
            {
                foreach (DataXmlElement grandChild in childElement.SelectNodes("*"))
                    importedNode.ImportChild(grandChild, true);
            }
            return importedNode;
        }

        private bool CreateCorrespondence_WalkOverSchema_Recursive(Schema.SchemaTreeNode schemaTreeNode)
        {
            // Example: under a virtual child V holding a real 'Item' node, an 'Item' element binds
            // to that node through V; Any stops at the first virtual child that matches.
            var childSchemaNode = schemaTreeNode.FindChildNodeByDataName(LocalName);
            // A matching but virtual node is never bound itself; the search goes on into virtual
            // children.
            if (Maybe.Return(childSchemaNode, n => !n.Virtual, false))
            {
                childSchemaNode.SetCorrespondence(this);
                return true;
            }
            return schemaTreeNode.GetVirtualChildNodeList().Any(CreateCorrespondence_WalkOverSchema_Recursive);
        }

        public void OnNodeInserting(XmlNodeChangedEventArgs e)
        {
            // Runs before insertion, so LastChild is still the node that will precede this one if
            // it is appended.
            previousSiblingCandidate = e.NewParent.LastChild;
        }

        public void OnNodeInserted()
        {
            RecursiveSetTreeNodeNumber();
        }

        /// <summary>
        /// Gives this element number and renumbers the following same-named run; with x1, x2, a new
        /// x inserted between them gets 2 and the old x2 becomes 3.
        /// </summary>
        private void RecursiveSetTreeNodeNumber(int number)
        {
            TreeNodeNumber = number;
            var nodeName = Name;
            for (var s = (DataXmlElement)NextSibling; s != null && s.Name == nodeName; s = (DataXmlElement)s.NextSibling)
                s.TreeNodeNumber = ++number;
        }

        private void RecursiveSetTreeNodeNumber()
        {
            // Continues the count from a same-named previous sibling, otherwise starts a new run
            // at 1.
            var prevSibling = PreviousSibling as DataXmlElement;
            if (prevSibling != null && prevSibling.Name == Name)
                RecursiveSetTreeNodeNumber(prevSibling.TreeNodeNumber + 1);
            else
                RecursiveSetTreeNodeNumber(1);
        }

        public void OnNodeRemoving()
        {
            // Runs before removal: a same-named next sibling takes this element's number and the
            // rest of the run shifts down, so removing x2 from x1, x2, x3 leaves x1, x2.
            Maybe.Do(
                Maybe.If(NextSibling as DataXmlElement, nextSibling => nextSibling.Name == Name),
                nextSibling => nextSibling.RecursiveSetTreeNodeNumber(TreeNodeNumber)
                );
        }

        /// <summary>
        /// Scans from the end for the last child whose schema node compares at or below newChild's
        /// and inserts after it. If every child compares higher, lastChild ends null and
        /// XmlNode.InsertAfter puts newChild first; an empty element gets a plain append.
        /// </summary>
        private XmlNode InsertAfter(XmlNode newChild)
        {
            var lastChild = LastChild;
            if (lastChild == null)
                return base.AppendChild(newChild);
            for (; lastChild != null; lastChild = lastChild.PreviousSibling)
            {
                var newChildCorrespondingSchemaTreeNode = ((DataXmlElement)newChild).CorrespondingSchemaTreeNode;
                if (((DataXmlElement)lastChild).CorrespondingSchemaTreeNode.CompareTo(newChildCorrespondingSchemaTreeNode) <= 0)
                    break;
            }
            return base.InsertAfter(newChild, lastChild);
        }
    }
}
