/*
 * Walks every node below the given one and replaces each value with its type's normalized form; a
 * node whose schema has no type attribute keeps its value.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public class Normalizer
	{
		public static void Normalize(DataTreeNode dataTreeNode)
		{
			var recursiveStep = new RecursiveStep("*", OnEnterDataNode_Normalize, null);
			recursiveStep.Do(dataTreeNode);
		}

		private static void OnEnterDataNode_Normalize(DataTreeNode dataTreeNode)
		{
			var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
			var typeName = schemaTreeNode.GetAttribute("type");
			if (typeName == "")
				return;
			var type = dataTreeNode.DataTree.TypesBase.GetType(typeName);
			dataTreeNode.Value = type.Normalize(dataTreeNode.Value);
		}
	}
}
