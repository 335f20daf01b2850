using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Diagnostics;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM
{

    /// <summary>
    /// Wraps one DataXmlElement; CreateTreeNode caches the wrapper on the element, so each element
    /// has at most one DataTreeNode and reference equality holds between lookups.
    /// </summary>
    [DebuggerDisplay("{Value}", Name="{Name}")]
	public class DataTreeNode : IErrorSourceBuilder
	{
		/// <summary>
		/// Set only by CreateTreeNode; edits should go through DoOperation so they are recorded in
		/// the current transaction.
		/// </summary>
		public DataXmlElement dataXmlElement;

		#region Свойства
		#region Name
		///<summary>
		/// Возвращает имя(тег) элемента
		///</summary>
		public string Name
		{
			get { return dataXmlElement.LocalName; }
		}

		#endregion

		#region Value

		///<summary>
		/// Значение атрибута 'value'. Если нет такого атрибута, возвращает пустую строку
		///</summary>
		public string Value
		{
			get { return dataXmlElement.GetAttribute("value"); }
			// Routed through an operation so the change is logged and can be undone, unlike
			// writing the attribute directly.
			set { DoOperation(new PutAttributeOperation(value, this)); }
		}
	    #endregion

	    #region DataTree

        public DataTree DataTree { get; private set; }

	    #endregion

	    #region xml

	    public string xml
	    {
            get { return dataXmlElement.OuterXml; }
	    }

	    #endregion

	    public SchemaTreeNode CorrespondingSchemaTreeNode
        {
            get { return dataXmlElement.CorrespondingSchemaTreeNode; }
        }
        #region TypedValue
		///<summary>
		/// Типизированное значение.
		///</summary>
		/// <remarks>
		/// <see cref="bool"/>, <see cref="decimal"/>, <see cref="Date"/>, <see cref="string"/>
		/// </remarks>
		public object TypedValue
		{
			// The schema's "type" attribute picks the DataType that converts the raw string.
			get { return DataTree.TypesBase.GetType(CorrespondingSchemaTreeNode.GetAttribute("type")).String2Object(Value); }
            set
            {
                DataType type = DataTree.TypesBase.GetType(CorrespondingSchemaTreeNode.GetAttribute("type"));
                string stringValue = type.Object2String(value);
                // The string is normalized before storing, so reading TypedValue back may not give
                // the exact object that was assigned.
                Value = type.Normalize(stringValue);
            }
		}
		#endregion

        #region IntValue

        public int IntValue
	    {
	        get
	        {
	            int value;
	            // A missing or unparsable value yields 0, indistinguishable from a stored "0".
	            int.TryParse(Value, out value);
	            return value;
	        }
	    }
	    #endregion

	    #region DecimalValue

	    public decimal DecimalValue
	    {
	        get
	        {
	            decimal value;
	            // Invariant culture so "54854.00" parses the same on any machine; failure yields
	            // 0.
	            decimal.TryParse(Value, NumberStyles.Number, CultureInfo.InvariantCulture, out value);
                return value;
	        }
	    }
	    #endregion

	    #region Parent
		public DataTreeNode Parent
		{
			get
			{
				XmlNode parentNode = dataXmlElement.ParentNode;
			    bool isElement = parentNode != null && parentNode.NodeType == XmlNodeType.Element;
			    // The document node is not an element, so the root data element has a null Parent.
			    return !isElement ? null : CreateTreeNode(DataTree, (XmlElement) parentNode);
			}
		}
		#endregion

        #region Description

        ///<summary>
        /// Описание узла = description + значения всех предков
        ///</summary>
        ///<remarks>
        /// Пример:
        /// 38: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/ОКТМО[31656000]
        /// 39: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/Месяц[07]
        /// 40: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/НалПериод[54854.00]
        /// 41: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/НалИсчисл[13714.00]
        /// 42: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/НалУдерж[13713.00]
        /// 43: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/НалПеречисл[13713.00]
        /// 44: НДФЛ[1]/РазделII[2]/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/КБК[18210201010011000110]
        /// 9: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/ОКТМО[31656000]
        /// 10: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/Месяц[07]
        /// 11: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/НалПериод[54855.00]
        /// 12: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/НалИсчисл[13714.00]
        /// 13: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/НалУдерж[13713.00]
        /// 14: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/НалПеречисл[13713.00]
        /// 15: /Раздел II. Данные о доходах и удержанном (перечисленном) налоге/ИТОГО для перечисления в бюджет/КБК[18210201010011000110]
        /// 106: Раздел II. Данные о доходах и удержанном (перечисленном) налоге/Раздел III. Расчет исчисленной и удержанной суммы налога/РАСЧЕТ ИСЧИСЛЕННОЙ И УДЕРЖАННОЙ СУММЫ НАЛОГА/Месяц
        ///</remarks>
        public string Description       // формируется по принципу : XPath, но возвращает вместо имен схемы - description элемента схемы
        {
            get
            {
                var description = new StringBuilder(GetDescription());
                DataTreeNode node = this;
                // Walks up to the root, prepending each ancestor's description with "/".
                do
                {
                    node = node.Parent;
                    if (node != null)
                        description.Insert(0, node.GetDescription() + "/");
                } while (node != null);

                return description.ToString();
            }
        }
        #endregion

        #region XPath
        public string XPath
        {
            get
            {
                // The root is addressed as "." and is never named in the path of its descendants.
                if (Parent == null) return ".";
                var xpath = new StringBuilder();
                xpath.AppendFormat("{0}[{1}]", Name, GetTreeNodeNumber());
                // Stops before the root, so paths are relative to it, e.g. "НДФЛ[1]/РазделII[2]".
                for (DataTreeNode p = Parent; p.Parent != null; p = p.Parent)
                {
                    xpath.Insert(0, string.Format("{0}[{1}]/", p.Name, p.GetTreeNodeNumber()));
                }
                return xpath.ToString();
            }
        }
        #endregion
        #endregion

        #region Публичные методы

	    public ErrorSource BuildErrorSource()
	    {
	        // The schema node names the ErrorSource type; it must have a constructor taking a
	        // DataTreeNode.
	        return (ErrorSource) Activator.CreateInstance(CorrespondingSchemaTreeNode.ErrorSourceType, this);
	    }

		public static DataTreeNode CreateTreeNode(DataTree tree, XmlElement xmlElement)
		{
			var dataElement = xmlElement as DataXmlElement;
			// Returns null for any element that is not a DataXmlElement, including a null
			// argument.
			if (dataElement == null) return null;
			if (dataElement.treeNode != null) return dataElement.treeNode;
			var treeNode = new DataTreeNode { dataXmlElement = dataElement, DataTree = tree };
			dataElement.treeNode = treeNode;
			return treeNode;
		}

	    ///<summary>
		/// Устанавливает значение по умолчанию для данного узла -
		/// если в файле схемы есть атрибут default - то он и является значением,
		/// если такого атрибута нет, то значением по умолчанию для данного типа.
		/// </summary>
        public void SetDefaultValue()
		{
            // Default comes from the schema "default" attribute or the type's default, and is set
            // as an undoable operation.
            Value = new Types.System.TypesCollection().GetItem(CorrespondingSchemaTreeNode).DefaultValue;
		}

        public string[] RecalculateDescendants()
		{
			return Ndfl2Calculator.RecalculateDescendants(this);
		}

		///<summary>
		/// Возвращает потомка, имя которого задается данным методом
		///</summary>
		///<param name="nodeName">имя потомка</param>
		///<returns>узел</returns>
		public DataTreeNode FindChildNode(string nodeName)
        {
			return GetSingleNode("child::" + nodeName);
		}

		///<summary>
		/// Возвращает значение атрибута по имени атрибута
		///</summary>
		///<param name="sName">имя атрибута</param>
		///<returns>значение атрибута</returns>
		public string GetAttribute(string sName)
		{
			return dataXmlElement.GetAttribute(sName);
		}

	    public void PutAttribute(string name, string value)
	    {
			DoOperation(new PutAttributeOperation(value, name, this)); 
        }

	    public DataTreeNode GetSingleNode(string xPath)
        {
            // Returns null when nothing matches; a non-element match would fail the cast.
            return dataXmlElement.SelectSingleNode(xPath).Return(e => CreateTreeNode(DataTree, (XmlElement)e));
        }

		[Obsolete("Используйте SelectNodeList()")]
        public ArrayList SelectNodes(string xPath)
		{
            return new ArrayList(SelectNodeList(xPath));
		}

		public List<DataTreeNode> SelectNodeList(string xPath)
		{
			// Uses the shared namespace manager, unlike GetNodeList, so prefixed XPath works here.
			return dataXmlElement.SelectNodes(xPath, XmlNamespaces.NamespaceManager)
				.Cast<XmlElement>().Where(e => e != null).Select(e => CreateTreeNode(DataTree, e)).ToList();
		}

		/// <summary>
		/// Получает соответствующий единичный узел.
		/// Для примера представим, что мы проходимся циклом for по каждому узлу R1,
		/// и в каждом цикле мы обращаемся к одному и тому же атрибуту первого узла – узла описания формы.
		/// Тогда мы можем обойтись без указания правила перехода к узлу описания вообще,
		/// так как DOM сделает это за нас. А можно указывать xpath с использованием current().
		/// Наиболее полезным этот метод является при расчете формул
		/// </summary>
		/// <param name="xPath"></param>
		/// <returns></returns>
		public DataTreeNode GetCorrespondingSingleNode(string xPath)
		{
            // The xPath only names the target; the result is then re-resolved so repeated
            // ancestors match this node's position.
            DataTreeNode correspondingTreeNode = GetSingleNode(xPath);
			if (correspondingTreeNode == null) return null;
			// The nearest common ancestor of this node and the target.
			DataTreeNode intersection = FindIntersection(this, correspondingTreeNode);
			var nodeNumbersToIntersection = new Stack<int>(5);
			// Positions of this node's path below the intersection, popped top-down.
			for (DataTreeNode basicNode = this; basicNode != intersection; basicNode = basicNode.Parent)
				nodeNumbersToIntersection.Push(basicNode.GetTreeNodeNumber());

			var nodeNamesToIntersection = new Stack<string>(5);
			// Names of the target's path below the intersection, popped top-down.
			for (DataTreeNode childNode = correspondingTreeNode; childNode != intersection; childNode = childNode.Parent)
				nodeNamesToIntersection.Push(childNode.Name);

			DataTreeNode nextNode = intersection;
			while (nodeNamesToIntersection.Count > 0 && nextNode != null)
			{
				int intersectionChildNumber = 1;
				// When the target path is deeper than this node's path, the extra levels use
				// position 1.
				if (nodeNumbersToIntersection.Count > 0)
					intersectionChildNumber = nodeNumbersToIntersection.Pop();

				// Example: names A,B and numbers 3,2 give "A[3]" then "B[2]".
				string intersectionChildXPath = string.Format("{0}[{1}]", nodeNamesToIntersection.Pop(), intersectionChildNumber);
				nextNode = nextNode.GetSingleNode(intersectionChildXPath);
			}
			return nextNode;
		}

        public List<DataTreeNode> GetNodeList(string xPath)
        {
			return dataXmlElement.SelectNodes(xPath).Cast<XmlElement>().Select(e => CreateTreeNode(DataTree, e)).ToList();
        }

        ///<summary>
        /// Создает "пустой" потомок - узел с атрибутом type и со всеми атрибутами('инициализация'?),
        /// но без 'значения', т.к. ищет в схеме узел с соответствующим именем привязывает потомка к этому же узлу схемы
        /// </summary>
        ///<param name="name">имя потомка</param>
        ///<returns>созданный потомок</returns>
        public DataTreeNode CreateChildNode(string name)
        {
			var createTreeNodeOperation = new CreateTreeNodeOperation(this, name);
			DoOperation(createTreeNodeOperation);
            return createTreeNodeOperation.ChildTreeNode;
        }

		///<summary>
		/// Создает потомок, привязанный к заданной схеме
		/// </summary>
		///<param name="schemaTreeNode">схема</param>
		///<returns>созданный потомок</returns>
		public DataTreeNode CreateChildNode(SchemaTreeNode schemaTreeNode)
        {
			var createTreeNodeOperation = new CreateTreeNodeOperation(this, schemaTreeNode);
        	DoOperation(createTreeNodeOperation);
			return createTreeNodeOperation.ChildTreeNode;
		}

        /// <summary>
        /// Создает в почке поддерево
        /// корень - знаначения по умолчанию
        /// все листья такие, что вхождение нуно (multiple == false && virtual == false)
        /// </summary>
        /// <param name="schemaNodeName"></param>
        /// <returns></returns>
		public DataTreeNode CreateSubtree(string schemaNodeName)
		{
			return RecursiveCreateSubtree(CorrespondingSchemaTreeNode.FindChildNodeByDataName(schemaNodeName));
		}

		///<summary>
		/// Удаляет данный узел в дереве данных вместе со всеми потомками
		///</summary>
		public void Remove()
        {
			DoOperation(new RemoveTreeNodeOperation(this));
		}

		public void Split()
		{
			Splitter.Split(this);
		}

        public void Save(Saver saver, string filename)
        {
            saver.Save(this, filename);
        }

	    public void AddError(string description, ErrorLevel errorLevel)
	    {
            DataTree.AddError(description, BuildErrorSource(), errorLevel);
	    }

		///<summary>
		/// Получить следующий в том же уровне узел
		///</summary>
		///<returns></returns>
		public DataTreeNode GetNextSibling()
		{
			return CreateTreeNode(DataTree, (XmlElement)dataXmlElement.NextSibling);
		}

        public DataTreeNode GetPreviousSibling()
        {
            return CreateTreeNode(DataTree, (XmlElement)dataXmlElement.PreviousSibling);
        }

		///<summary>
		/// Добавить потомский узел перед заданным потомским узлом
		///</summary>
		///<param name="childNode">добавляемый узел</param>
		///<param name="beforeChildNode">узел, перед которым будет стоять вставляемый узел</param>
		public void AttachChildNode(DataTreeNode childNode, DataTreeNode beforeChildNode)
		{
			dataXmlElement.InsertBefore(childNode.dataXmlElement, beforeChildNode.dataXmlElement);
		}

		///<summary>
		/// Добавить потомский узел в конец потомского списка
		///</summary>
		///<param name="childNode">добавляемый потомский узел</param>
		public void AttachChildNode(DataTreeNode childNode)
		{
			dataXmlElement.AppendChild(childNode.dataXmlElement);
		}

		///<summary>
		/// Присоединить данный узел в качестве корневого
		///</summary>
		public void AttachAsRootNode()
		{
			dataXmlElement.OwnerDocument.AppendChild(dataXmlElement);
		}

        public PresenceState GetPresenceState(SchemaTreeNode childSchemaTreeNode)
		{
			Formula presenceFormula = childSchemaTreeNode.GetPresenceFormula(PresenceState.Possible, false);
			// With no presence formula, tree nodes are required and others optional.
			if (presenceFormula == null) return childSchemaTreeNode.Category == Category.Syntax
						? PresenceState.Imperative
						: PresenceState.Possible;
			// A formula that fails or returns a non-PresenceState counts as Possible.
			return (presenceFormula.Calculate(this) as PresenceState?) ?? PresenceState.Possible;
		}

	    public DataTreeNode ImportAsChildNode(DataTreeNode childNode, bool deep)
	    {
            return CreateTreeNode(DataTree, dataXmlElement.ImportChild(childNode.dataXmlElement, deep));
	    }

        public int GetTreeNodeNumber()
        {
            return dataXmlElement.TreeNodeNumber;
        }
        #endregion
        #region Private - Static

        private static DataTreeNode FindIntersection(DataTreeNode dataTreeNode1, DataTreeNode dataTreeNode2)
        {
            var treeNodes = new HashSet<DataTreeNode>();
            // Every ancestor of the first node, itself included, goes into the set.
            for (DataTreeNode node = dataTreeNode1; node != null; node = node.Parent)
                treeNodes.Add(node);

            // The first ancestor of the second node found in the set is the nearest common one;
            // null if the nodes are in different trees.
            for (DataTreeNode node = dataTreeNode2; node != null; node = node.Parent)
                if (treeNodes.Contains(node)) return node;

            return null;
        }

        #endregion

        #region Private

        private string GetDescription()
        {
            if (CorrespondingSchemaTreeNode == null) return Name;
            SchemaTreeNode schemaNode = CorrespondingSchemaTreeNode;
            var description = new StringBuilder(schemaNode.Description);
            string descriptionPath = schemaNode.GetAttribute("description-path");
            DataTreeNode descriptionNode;
            // A description-path adds the name and value of the node it selects; otherwise
            // repeated nodes get their position.
            if (descriptionPath != "" && (descriptionNode = GetSingleNode(descriptionPath)) != null)
                description.AppendFormat("[{0}:{1}]", descriptionNode.Name, descriptionNode.Value);
            else if (schemaNode.GetAttribute("multiple") == "true")
                description.AppendFormat("[{0}]", GetTreeNodeNumber());
            return description.ToString();
        }

        private DataTreeNode RecursiveCreateSubtree(SchemaTreeNode childSchemaNode)
        {
			// The child is created before its own children so they have a parent to attach to.
			DataTreeNode createdNode = CreateChildNode(childSchemaNode);

			// Only single, non-virtual children are created; multiple and virtual ones are left
			// out.
			foreach (SchemaTreeNode nextChildSchemaNode in childSchemaNode.ChildDataNodes.Where(n => n.Multiple == false && n.Virtual == false))
				createdNode.RecursiveCreateSubtree(nextChildSchemaNode);

			// The default is set after the children exist, so it is set last.
			createdNode.SetDefaultValue();
            return createdNode;
        }

        private void DoOperation(Operation operation)
        {
            // Registered in the active transaction before running, so Undo sees it even if Do
            // throws.
            DataTree.TransactionBuilder.Do(builder => builder.AddOperation(operation));
            operation.Do();
        }

        #endregion
    }
}
