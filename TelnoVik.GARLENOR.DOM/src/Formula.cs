/*
 * Wraps the expression stored on a schema node and evaluates it against a data node through the
 * tree's Calculator. Any evaluation failure becomes an error on that data node, at the schema
 * node's error level, and a null result.
 */
using System;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class Formula
	{
		#region Конструкторы
		public Formula(SchemaTreeNode schemaTreeNode)
		{
			if (schemaTreeNode == null)
				throw new ArgumentException("Попытка прочитать формулу узла описания, но ее там нет!");
			formula = schemaTreeNode.GetAttribute("formula");
			// An empty formula attribute falls back to the schema node's own value; if that is
			// empty too, the constructor throws.
			if ("" == formula)
				formula = schemaTreeNode.Value;
			if ("" == formula)
				throw new Exception("Атрибут formula обязателен");
			formulaDescription = schemaTreeNode.GetAttribute("description");
			errorLevel = ErrorLevel.Parse(schemaTreeNode.GetAttribute("error_level"));
		}
		#endregion

		#region Поля

		private readonly string formula;
		private readonly ErrorLevel errorLevel;
		protected string formulaDescription;

		#endregion

		protected string FormulaFriendlyDescription
		{
			get
			{
				return formulaDescription.Length == 0 ? "Описание ошибки отсутствует" : formulaDescription;
			}
		}

		public object Calculate(DataTreeNode dataTreeNode)
		{
			// Callers get null whenever evaluation throws, so subclasses that cast the result see
			// null after a failure.
			try
			{
			    DataTree dataTree = dataTreeNode.DataTree;
			    return dataTree.Calculator.Calculate(dataTreeNode, null, dataTree.Settings, formula);
			}
			catch (TypeMismatchException ex)
			{
				AddError(dataTreeNode, FormulaFriendlyDescription + ": " + ex.Message);
				return null;
			}
			catch (Exception ex)
			{
				AddError(dataTreeNode, "Не вычислилось выражение '" + FormulaFriendlyDescription + "': " + ex.Message);
				return null;
			}
		}

		protected void AddError(DataTreeNode dataTreeNode, string errorDescription)
		{
			dataTreeNode.AddError(errorDescription, errorLevel);
		}
	}
}
