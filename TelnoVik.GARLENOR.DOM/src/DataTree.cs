/*
 * Keeps a data tree as an XML document tied to a schema, a types base and a calculator, and hands
 * out node wrappers over its elements on request. Changes made through DoOperation are recorded in
 * the open transaction, if there is one. ApplyTransaction replays an XML list of operations by
 * resolving each element name to an operation class. Transactions and error logs each allow one
 * open instance at a time, closed by passing back what opening returned. Only the document text
 * and the settings are serialized; the deserializing constructor rebuilds the rest through a
 * schema store, and Extract copies chosen branches into a new tree sharing the same schema
 * objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Дерево данных. Дерево данных строится для соответствующей переданной ему схемы.
    /// Рекомендованный способ создания объекта <see cref="DataTree"/> - передача объекта <see cref="SchemaFactory"/> в его конструктор.
    /// </summary>
    /// <seealso cref="DataTreeNode"/>
    [Serializable]
    public class DataTree : ISerializable
    {
        /// <summary>
        /// Besides Settings, the only tree state that GetObjectData writes; the fields marked
        /// NonSerialized are rebuilt when the tree is deserialized.
        /// </summary>
        private readonly DataXmlDocument dataXmlDocument;
        [NonSerialized] private readonly SchemaStore schemaStore;
        /// <summary>
        /// Non-null only between StartTransaction and StopTransaction; while it is set, DoOperation
        /// adds each operation to it.
        /// </summary>
        [NonSerialized] private Transaction.Builder transactionBuilder;
        [NonSerialized] private Schema schema;
        [NonSerialized] private TypesBase typesBase;
        [NonSerialized] private Calculator calculator;
        /// <summary>
        /// Set between StartErrorLog and StopErrorLog; while it is null, AddError drops every
        /// message.
        /// </summary>
        [NonSerialized] private ErrorLog errorLog;

        public DataTree(Schema correspondingSchema, Settings settings = null)
        {
            if (correspondingSchema == null)
                throw new ArgumentNullException("correspondingSchema", "DataTree не имеет смысла без схемы. Для тестов можно использовать NullSchemaTree.");
            schema = correspondingSchema;
            Settings = settings;
            dataXmlDocument = new DataXmlDocument(correspondingSchema.Document);
        }

        /// <summary>
        /// Leaves the schema, types base and calculator null until Load or LoadXml returns a schema
        /// factory; the store is handed to the document's Load and LoadXml calls.
        /// </summary>
        public DataTree(SchemaStore schemaStore, Settings settings)
        {
            Settings = settings;
            this.schemaStore = schemaStore;
            dataXmlDocument = new DataXmlDocument(null);
        }

        /// <summary>
        /// Takes the schema, types base and calculator from the factory, and binds the empty
        /// document to the document of a schema tree built by it.
        /// </summary>
        public DataTree(SchemaFactory schemaFactory, Settings settings)
        {
            schema = schemaFactory.CreateSchemaTree();
            typesBase = schemaFactory.CreateTypesBase();
            calculator = schemaFactory.CreateCalculator();
            Settings = settings;
            dataXmlDocument = new DataXmlDocument(schemaFactory.CreateSchemaTree().Document);
        }

        /// <summary>
        /// Used by Extract, so the new tree shares this tree's schema, types base, calculator and
        /// settings objects instead of building new ones.
        /// </summary>
        private DataTree(Schema schema, TypesBase typesBase, Calculator calculator, Settings settings)
        {
            this.schema = schema;
            this.typesBase = typesBase;
            this.calculator = calculator;
            Settings = settings;
            dataXmlDocument = new DataXmlDocument(schema.Document);
        }

        public DataTree(SerializationInfo info, StreamingContext context)
        {
            // Reads back the two values written by GetObjectData: the document as XML text, then
            // the settings.
            var dataXmlDocument = (string)info.GetValue("dataxmldocument", typeof(string));
            Settings = (Settings)info.GetValue("settings", typeof (Settings));
            // Rebuilds the tree through a temporary tree that uses the schema store on disk, and
            // keeps its document, schema, types base and calculator. If the store fails to open
            // it is passed as null.
            var tree = new DataTree(GetSchemaStore(), Settings);
            tree.LoadXml(dataXmlDocument);
            // Only the loaded state is taken over; schemaStore is never assigned in this
            // constructor, so it stays null here and later Load or LoadXml calls pass null.
            this.dataXmlDocument = tree.dataXmlDocument;
            schema = tree.schema;
            typesBase = tree.typesBase;
            calculator = tree.calculator;
        }

        public DataTreeNode RootNode
        {
            // Wraps the current document element through DataTreeNode.CreateTreeNode on every
            // read, so the property reflects a root created later.
            get { return DataTreeNode.CreateTreeNode(this, dataXmlDocument.DocumentElement); }
        }

        public Transaction.Builder TransactionBuilder
        {
            get { return transactionBuilder; }
        }

        public Schema CorrespondingSchema
        {
            get { return schema; }
        }

        public TypesBase TypesBase
        {
            get { return typesBase; }
        }

        public Calculator Calculator
        {
            get { return calculator; }
        }

        public Settings Settings { get; private set; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The document is written as text into a StringBuilder; Flush is needed so buffered
            // output reaches the builder before ToString reads it.
            var sb = new StringBuilder();
            XmlWriter xw = XmlWriter.Create(sb);
            dataXmlDocument.WriteTo(xw);
            xw.Flush();
            string xml = sb.ToString();
            info.AddValue("dataxmldocument", xml, typeof (string));
            info.AddValue("settings", Settings, typeof (Settings));
        }

        public DataTreeNode CreateRootNode(string name)
        {
            // Runs through DoOperation, so the root creation lands in an open transaction,
            // although that operation's Undo throws and cannot roll it back.
            var op = new CreateRootOperation(this, name);
            DoOperation(op);
            return op.RootNode;
        }

        public DataTreeNode CreateRootNode()
        {
            // Fails when the tree was built from a schema store and no load has supplied a schema
            // yet; the root name comes from the schema's root data node.
            if (schema == null) throw new InvalidOperationException("Отсутствует схема");
            var op = new CreateRootOperation(this, schema.RootDataNode.DataNodeName);
            DoOperation(op);
            return op.RootNode;
        }

        /// <summary>
        /// Copies the nodes matched by each XPathInfo, together with their ancestors, into a new
        /// tree that shares this tree's schema objects. Ancestors are imported without subtrees,
        /// and a matched node brings its subtree only when its XPathInfo asks for it. With
        /// withSiblingsAndView, the nodes at each matched node's ViewExtractXPathes are added, and
        /// the run of adjacent siblings sharing each node's name is copied as bare nodes in
        /// original order.
        /// </summary>
        public DataTree Extract(bool withSiblingsAndView, params XPathInfo[] xpathInfoArray)
        {
            DataTree newDataTree = new DataTree(schema, typesBase, calculator, Settings);
            // Holds source nodes already copied; the upward walk from each node stops at the first
            // node found here.
            var importedNodes = new HashSet<DataTreeNode>();
            foreach (XPathInfo ii in xpathInfoArray)
            {
                List<DataTreeNode> nodes = RootNode.GetNodeList(ii.XPath);
                if (withSiblingsAndView)
                {
                    // ToArray takes a snapshot, so nodes appended in this loop are not themselves
                    // expanded by their own view paths.
                    foreach (DataTreeNode node in nodes.ToArray())
                    {
                        foreach (string xpath in node.CorrespondingSchemaTreeNode.ViewExtractXPathes)
                            nodes.AddRange(node.GetNodeList(xpath));
                    }
                }
                foreach (DataTreeNode node in nodes)
                {
                    var stack = new Stack<DataTreeNode>();
                    DataTreeNode n = node;
                    // Pushes the node and its ancestors toward the root, so the stack top is the
                    // highest node still to copy; n ends as the nearest already copied ancestor,
                    // or null once the walk passed the root.
                    do
                    {
                        if (importedNodes.Contains(n))
                        {
                            // корень ветки, содержащей данный узел, уже импортирован
                            break;
                        }
                        stack.Push(n);
                        n = n.Parent;
                    } while (n != null);

                    // получаем parentNode
                    DataTreeNode parentNode;
                    // The popped top is the source root; it is not imported itself, a new root
                    // named by the schema's root data node takes its place, and of its attributes
                    // only schema is copied at the end.
                    if (n == null)
                    {
                        // корневой узел еще не импортирован
                        DataTreeNode nv = stack.Pop();
                        parentNode = newDataTree.CreateRootNode();
                        importedNodes.Add(nv);
                    }
                    else
                    {
                        // n - импортированный корневой узел ветки, содержащей node
                        parentNode = newDataTree.RootNode.GetSingleNode(n.XPath);
                    }

                    // In the other case the copy of the already copied ancestor is looked up in
                    // the new tree by the source XPath, so that path must resolve the same way
                    // there. The stack is then popped downward, each copy becoming the parent of
                    // the next; if the node itself was already copied, the stack is empty and
                    // nothing is imported.
                    while (stack.Count != 0)
                    {
                        // Only the last pop is the matched node itself; it alone may carry its
                        // subtree and gets the sibling handling.
                        bool lastNode = stack.Count == 1;
                        // Keeps the parent from before this import, so siblings land beside the
                        // node rather than under its copy.
                        DataTreeNode parentNode1 = parentNode;
                        string name = node.Name;
                        DataTreeNode previousNode;
                        // Previous siblings are gathered backwards while the name matches, then
                        // popped, so they are appended in document order ahead of the node; for
                        // siblings a1 a2 a3 with node a3 the order is a1, a2, a3.
                        if (lastNode && withSiblingsAndView)
                        {
                            previousNode = node.GetPreviousSibling();
                            var previousNodes = new Stack<DataTreeNode>();
                            while (previousNode != null && previousNode.Name == name)
                            {
                                previousNodes.Push(previousNode);
                                previousNode = previousNode.GetPreviousSibling();
                            }
                            while (previousNodes.Count != 0)
                            {
                                previousNode = previousNodes.Pop();
                                parentNode1.ImportAsChildNode(previousNode, false);
                                importedNodes.Add(previousNode);
                            }
                        }
                        DataTreeNode nodeToImport = stack.Pop();
                        parentNode = parentNode.ImportAsChildNode(nodeToImport, lastNode && ii.WithSubtree);
                        importedNodes.Add(nodeToImport);
                        // Following siblings are appended after the node, again without subtrees,
                        // stopping at the first sibling with a different name.
                        if (lastNode && withSiblingsAndView)
                        {
                            DataTreeNode nextNode = node.GetNextSibling();
                            while (nextNode != null && nextNode.Name == name)
                            {
                                parentNode1.ImportAsChildNode(nextNode, false);
                                importedNodes.Add(nextNode);
                                nextNode = nextNode.GetNextSibling();
                            }
                        }
                    }
                }
            }
            // The source root's schema attribute is copied only when something was extracted,
            // since otherwise the new tree has no document element.
            string schemaName = RootNode.GetAttribute("schema");
            if (schemaName != null && newDataTree.dataXmlDocument.DocumentElement != null)
                newDataTree.RootNode.PutAttribute("schema", schemaName);
            return newDataTree;
        }

        public void Load(string filename)
        {
            // The loader returns a schema factory or null; on null the tree keeps its current
            // schema, types base and calculator.
            SetSchemaFactory(dataXmlDocument.Load(filename, schemaStore));
        }

        public void LoadXml(string xml)
        {
            SetSchemaFactory(dataXmlDocument.LoadXml(xml, schemaStore));
        }

        public void Save(string fileName)
        {
            // Overwrites any existing file and encodes the text with Windows code page 1251.
            using (var writer = new StreamWriter(fileName, false, Encoding.GetEncoding(1251)))
            {
                dataXmlDocument.Save(writer);
            }
        }

        public Transaction.StopKey StartTransaction()
        {
            // Only one transaction may be open; the returned key must be passed back to
            // StopTransaction.
            if (transactionBuilder != null)
                throw new InvalidOperationException("Попытка начать новую транзакцию, когда старая еще не завершена");
            transactionBuilder = new Transaction.Builder();
            return transactionBuilder.StopKey;
        }


        public Transaction StopTransaction(Transaction.StopKey stopKey)
        {
            if (transactionBuilder == null)
                throw new InvalidOperationException("Попытка остановить транзакцию, когда она еще и начата не была");
            Transaction transaction = transactionBuilder.Transaction;
            // On a key mismatch the exception leaves the builder in place, so the right key can
            // still close the transaction.
            if (transactionBuilder.StopKey != stopKey)
                throw new InvalidOperationException("Попытка остановить не ту транзакцию, которая была начата");
            transactionBuilder = null;
            return transaction;
        }

        /// <summary>
        /// Начинает сбор информации об ошибках, возникающих в ходе выполнения операций над данным деревом. Один результат собранной информации может быть выдан последующим вызовом <see cref="StopErrorLog"/>.
        /// Перед следующим вызовом метода <see cref="StartErrorLog"/> предыдущая информация об ошибках должна быть выдана вызовом <see cref="StopErrorLog"/>.
        /// </summary>
        /// <returns>Объект, с помощью которого для данного дерева содержится журнал ошибок.</returns>
        public ErrorLog StartErrorLog()
        {
            if (errorLog != null)
                throw new InvalidOperationException("Попытка начать новый журнал ошибок, когда старый еще не завершен");
            errorLog = new ErrorLog();
            return errorLog;
        }

        /// <summary>
        /// Заканчивает сбор информации об ошибках, возникающих в ходе выполнения операций над данным деревом. 
        /// Передаваться должен журнал, выданный вызовом метода <see cref="StartErrorLog"/>.
        /// </summary>
        public void StopErrorLog(ErrorLog errorLog)
        {
            if (errorLog == null)
                throw new InvalidOperationException("Попытка остановить журнал ошибок, когда он еще и начат не был");
            if (this.errorLog != errorLog)
                throw new InvalidOperationException("Попытка остановить не тот журнал ошибок, который был начат");
            this.errorLog = null;
        }

        public void ApplyTransaction(XmlElement documentElement)
        {
            if (documentElement.Name != "operations")
                throw new ArgumentException("Переданный xml-узел не является описанием транзакции.");
            var typename = GetType().FullName;
            // The operation class is looked up by element name in this namespace and assembly,
            // e.g. <CreateTreeNodeOperation> resolves to TelnoVik.GARLENOR.DOM.CreateTreeNodeOperation.
            string typePrefix = typename.Substring(0, typename.LastIndexOf('.') + 1);
            // Each direct child element is one operation, run in document order through Do alone,
            // so replayed operations are not added to an open transaction; an exception stops the
            // replay with earlier operations already applied.
            foreach (XmlElement operationElement in documentElement.SelectNodes("*"))
            {
                Type t = GetType().Assembly.GetType(typePrefix + operationElement.Name);
                if (t == null)
                    throw new InvalidOperationException("Попытка выполнить несуществующую операцию " + operationElement.Name + ".");
                // The resolved class needs a public constructor taking this tree and the operation
                // element.
                var operation = (Operation) Activator.CreateInstance(t, this, operationElement);
                operation.Do();
            }
        }

        /// <summary>
        /// <para>Добавляет сообщение об ошибке в журнал, если сейчас сбор ошибок был начат с помощью метода <see cref="StartErrorLog"/>.</para>
        /// <para>Данный метод в основном вызывается деревом и ему подобными объектами, а в программе, как правило, его вызывать не нужно, 
        /// если для указания об ошибке не используются другие методы.</para>
        /// </summary>
        /// <param name="description">Текст ошибки.</param>
        /// <param name="errorSource">Ссылка на место возникновения ошибки.</param>
        /// <param name="errorLevel">Уровень опасности ошибки.</param>
        public void AddError(string description, ErrorSource errorSource, ErrorLevel errorLevel)
        {
            // Without an open log, the message is dropped with no other effect.
            if (errorLog != null)
                errorLog.Add(new Error(description, errorSource, errorLevel));
        }

        /// <summary>
        /// A failure to open the store is swallowed and yields null, which the deserializing
        /// constructor passes on to the temporary tree.
        /// </summary>
        private SchemaStore GetSchemaStore()
        {
            SchemaStore schemaStore;
            try
            {
                schemaStore = new SchemaStore(GetKewebPath() + @"\allforms\schema\allforms", true);
            }
            catch (Exception)
            {
                schemaStore = null;
            }
            return schemaStore;
        }

        /// <summary>
        /// Goes two directory levels up from the application base directory through GetParent and
        /// Parent, then appends KEWeb and a trailing backslash; any failure gives an empty prefix.
        /// </summary>
        private string GetKewebPath()
        {
            try
            {
                string regHome = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
                return Path.Combine(regHome, "KEWeb") + @"\";
            }
            catch (Exception)
            {
                return "";
            }
        }

        private void DoOperation(TreeOperation operation)
        {
            // The operation is added to the open transaction before Do runs, so it is recorded
            // even if Do then throws.
            if (transactionBuilder != null) transactionBuilder.AddOperation(operation);
            operation.Do();
        }

        /// <summary>
        /// The three schema objects are replaced together, always from the same factory.
        /// </summary>
        private void SetSchemaFactory(SchemaFactory schemaFactory)
        {
            if (schemaFactory == null)
                return;
            schema = schemaFactory.CreateSchemaTree();
            typesBase = schemaFactory.CreateTypesBase();
            calculator = schemaFactory.CreateCalculator();
        }

        /// <summary>
        /// Nested so that operations can reach the tree's private document through DataXmlDocument.
        /// </summary>
        internal abstract class TreeOperation : Operation
        {
            public TreeOperation(DataTree dataTree)
            {
                DataTree = dataTree;
            }

            protected DataTree DataTree { get; private set; }
            protected DataXmlDocument DataXmlDocument { get { return DataTree.dataXmlDocument; } }
        }
    }
}
