/*
 * Checks that a data node has exactly one child whose name is among the data children that its
 * schema node lists. Zero or several such children give one error that names all the allowed
 * children.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Node that holds exactly one of the child nodes its schema lists.
	/// </summary>
	public class ChoiceType : BaseType
	{
		public ChoiceType(SchemaTreeNode schemaTreeNode) : base(schemaTreeNode)
		{
		}

		public override List<CheckResult> Check(DataTreeNode dataTreeNode)
		{
			var choices = dataTreeNode.CorrespondingSchemaTreeNode.ChildDataNodes.Select(n => n.DataNodeName).ToList();
			// Nodes whose names are not in the list are not counted, so they neither satisfy nor
			// break the rule.
			var presentCount = dataTreeNode.GetNodeList("*").Count(n => choices.Contains(n.Name));
			if (presentCount == 1)
				return CheckResults(new CheckResult());
			return CheckResults(new CheckResult("\"" + dataTreeNode.CorrespondingSchemaTreeNode.Description + "\"(" + dataTreeNode.Name + ") должен содержать ровно один из узлов: " + string.Join(", ", choices.ToArray()), ErrorLevel.Error));
		}
	}
}
