/*
 * Keeps DataType instances by name. Built from a schema node, it first loads the types in the
 * embedded types.xml resource unless schemaTypesOnly is "true", then adds the node's own type
 * children. AddType accepts a repeated name only when the new type Equals the registered one and
 * otherwise throws, so schema types may restate but not redefine built-in ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

using Schema = TelnoVik.GARLENOR.DOM.Storage.Schema.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class TypesBase : ICloneable
	{
		public TypesBase()
		{}

		public TypesBase(SchemaTreeNode treeNode)
		{
			if (treeNode.GetAttribute("schemaTypesOnly") != "true")
				AddTypesFromResources();

			foreach (SchemaTreeNode typeNode in treeNode.GetNodeList("type"))
				AddType(DataType.CreateDataType(typeNode, this));
		}

		public object Clone()
		{
			// The clone gets its own dictionary but shares the same DataType instances.
			return new TypesBase {types = types.ToDictionary(e => e.Key, e => e.Value)};
		}

		public void AddType(DataType dataType)
		{
			if (!types.ContainsKey(dataType.Name))
			{
				types.Add(dataType.Name, dataType);
				return;
			}

			var prevType = types[dataType.Name];

			// An equal duplicate is ignored and the first instance stays registered.
			if (dataType.Equals(prevType))
				return;

			throw new InvalidOperationException("Типы имеют одинаковое имя " + dataType.Name + ", но разные параметры");
		}

		public DataType GetType(string typeName)
		{
			if (!types.ContainsKey(typeName))
				throw new InvalidOperationException("Тип '" + typeName + "' не найден в базе типов");
			return types[typeName];
		}

		private void AddTypesFromResources()
		{
			XmlDocument doc = new XmlDocument();
			// GetType() here is object.GetType with no arguments, not GetType(string), so the
			// resource is read from this class's assembly.
			doc.Load(GetType().Assembly.GetManifestResourceStream("TelnoVik.GARLENOR.DOM.TypesBase.types.xml"));
			Schema typesSchema = new Schema(doc.DocumentElement, "types");

			foreach (SchemaTreeNode typeNode in typesSchema.RootNode.GetNodeList("types_base/type"))
				AddType(DataType.CreateDataType(typeNode, this));
		}

		private Dictionary<string, DataType> types = new Dictionary<string, DataType>();
	}
}
