/*
 * Formula tied to a schema node that computes a data node's value, typed by the schema's type
 * attribute. The constructor hands the schema's formula child to CheckableFormula and resolves the
 * type from the types base. SetValue stores a computed result as a string, and InternalCheck
 * compares a stored value against a computed one.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class NodeFormula : CheckableFormula
	{
		public NodeFormula(SchemaTreeNode schemaTreeNode, TypesBase typesBase) : base(schemaTreeNode.GetSingleNode("formula"))
		{
			string typeName = schemaTreeNode.GetAttribute("type");
			if (typeName == "")
			{
				var description = new StringBuilder();
				// Builds the schema path for the message by prepending each ancestor's name, e.g.
				// root, section, field give root/section/field/.
				for (SchemaTreeNode i = schemaTreeNode; i != null; i = i.Parent)
					description.Insert(0, i.GetAttribute("name") + "/");
				throw new Exception("Отсутствует обязательный атрибут type. Узел описания: " + description);
			}
			Type = typesBase.GetType(typeName);
		}

		public DataType Type { get; private set; }

		public bool SetValue(DataTreeNode dataTreeNode)
		{
			try
			{
				object result;
				// The inner catch names the formula in the error; failures in Object2String or the
				// assignment reach the outer catch with only their message. Both record an error
				// and return false instead of throwing.
				try
				{
					result = Calculate(dataTreeNode);
				}
				catch(Exception err)
				{
					AddError(dataTreeNode, "Не вычислилось выражение '" + FormulaFriendlyDescription + "': " + err.Message);
					return false;
				}
				string value = Type.Object2String(result);
				dataTreeNode.Value = value;
			}
			catch (Exception err)
			{
				AddError(dataTreeNode, err.Message);
				return false;
			}
			return true;
		}

		protected override void InternalCheck(DataTreeNode dataTreeNode, object calculatedValue)
		{
			string value = dataTreeNode.Value;
			// An empty stored value passes whenever the type allows empty.
			if (value == "" && Type.CanBeEmpty)
				return;
			string calculatedValueString = Type.Object2String(calculatedValue);
			// Both sides go through String2Object, so the comparison is by parsed value rather
			// than by text.
			if (!Type.String2Object(value).Equals(Type.String2Object(calculatedValueString)))
				AddError(dataTreeNode,
						 "Вычисленное по формуле '" + FormulaFriendlyDescription + "' значение '" + calculatedValueString + "' не совпадает с заданным '" + value + "'");
		}
	}
}
