/*
 * Reshapes a data tree so it keeps only nodes of one target category plus Common ones.
 * TransformCategory stores the target category and the tree's types base in fields, then runs two
 * walks over the subtree. The first walk adds missing children that the schema marks as
 * imperatively present, and sets the value of any that has a formula. The second walk prunes
 * nodes. The createdNodes set links the two walks, so the pruning of empty nodes only touches
 * nodes this instance added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class CategoryTransformer
	{
		public void TransformCategory(DataTreeNode dataTreeNode, Category nextResultCategory)
		{
			resultCategory = nextResultCategory;
			typesBase = dataTreeNode.DataTree.TypesBase;

			// Creation has to finish before filtering, because FilterNodes tests each node's
			// membership in createdNodes.
			new RecursiveStep("*", CreateNodes, null).Do(dataTreeNode);
        	new RecursiveStep("*", null, FilterNodes).Do(dataTreeNode);
		}

		private void CreateNodes(DataTreeNode treeNode)
		{
			CreateNodes(GetSchemaNodesToCreate(treeNode), treeNode);
		}

		private void CreateNodes(IEnumerable<SchemaTreeNode> schemaNodesToCreate, DataTreeNode treeNode)
		{
			foreach (var schemaNodeToCreate in schemaNodesToCreate)
			{
				var presenceState = treeNode.GetPresenceState(schemaNodeToCreate);
				if (presenceState != PresenceState.Imperative)
					continue;

				var createdNode = treeNode.CreateChildNode(schemaNodeToCreate);
				createdNodes.Add(createdNode);

				if (schemaNodeToCreate.GetSingleNode("formula") != null)
					new NodeFormula(schemaNodeToCreate, typesBase).SetValue(createdNode);
			}
		}

		private IEnumerable<SchemaTreeNode> GetSchemaNodesToCreate(DataTreeNode treeNode)
		{
			var schemaTreeNode = treeNode.CorrespondingSchemaTreeNode;
			var nodesToCreate = schemaTreeNode.GetNonVirtualChildNodeList()
				.Where(n =>
				{
					var category = n.Category;
					return category == resultCategory || category == Category.Common;
				})
				.ToList();

			// A schema child that already has a data child is dropped from the list, so existing
			// nodes are never created twice.
			foreach (var dataTreeNode in treeNode.GetNodeList("*"))
				nodesToCreate.Remove(dataTreeNode.CorrespondingSchemaTreeNode);

			return nodesToCreate;
		}

		private void FilterNodes(DataTreeNode treeNode)
		{
			if (treeNode.Parent == null)
				return;
			var treeNodeSchemaTreeNode = treeNode.CorrespondingSchemaTreeNode;
			var presenceState = treeNode.Parent.GetPresenceState(treeNodeSchemaTreeNode);
			// A node this instance created that is still empty and childless, and is no longer
			// imperative in its parent, is removed first.
			if(String.IsNullOrEmpty(treeNode.Value) && treeNode.GetNodeList("*").Count == 0 &&
			  createdNodes.Contains(treeNode) && presenceState != PresenceState.Imperative)
			{
				treeNode.Remove();
				return;
			}
			var category = treeNodeSchemaTreeNode.Category;
			// Otherwise a node is removed when its category is neither Common nor the target, or
			// when its parent reports it as redundant.
			if(category != Category.Common && category != resultCategory)
				treeNode.Remove();
			else if(presenceState == PresenceState.Redundant)
				treeNode.Remove();
		}

		private TypesBase typesBase;
		private Category resultCategory;
		private readonly HashSet<DataTreeNode> createdNodes = new HashSet<DataTreeNode>();
	}
}
