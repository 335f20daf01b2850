/*
 * Evaluates a formula against a data node and passes any non-null result to a subclass check. A
 * null result skips checking. An exception from either step is recorded as an error on the node,
 * using its message.
 */
using System;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class CheckableFormula : Formula
	{
		public CheckableFormula(SchemaTreeNode schemaTreeNode)
			: base(schemaTreeNode)
		{
		}

		public void Check(DataTreeNode dataTreeNode)
		{
			try
			{
				var value = Calculate(dataTreeNode);

				if (value == null)
					return;

				InternalCheck(dataTreeNode, value);
			}
			catch (Exception e)
			{
				AddError(dataTreeNode, e.Message);
			}
		}

		protected abstract void InternalCheck(DataTreeNode dataTreeNode, object calculatedValue);
	}
}
