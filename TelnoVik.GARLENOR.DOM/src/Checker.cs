/*
 * Validates a data tree against its schema for one category and records errors on the nodes
 * themselves. Check resets the counter and stores category, checkCommon and the types base in
 * fields. It then runs four walks in order: counting, category check, type check and formula
 * check. The last three raise NodeChecked as each node is left, so the count reported through
 * TotalNodesCount, multiplied by three, matches the number of NodeChecked events a listener sees.
 * The fields are overwritten on each Check call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Storage.Schema;
using TelnoVik.GARLENOR.DOM.Types.System;

namespace TelnoVik.GARLENOR.DOM
{
	public class Checker
	{
		public void Check(DataTreeNode dataTreeNode, Category category, bool checkCommon)
		{
			totalNodesCount = 0;
			this.category = category;
			this.checkCommon = checkCommon;
			typesBase = dataTreeNode.DataTree.TypesBase;
			//выполнение функций обхода, чтобы можно было информировать о ходе выполнения
			CreateWalk(OnEnterDataNode_Counting, false).Do(dataTreeNode);
			// The event is raised only when a handler is attached; for a tree of 10 nodes it
			// reports 30.
			if(TotalNodesCount != null)
				TotalNodesCount(totalNodesCount * 3);
			// The category walk throws on the first node outside the checked category and Common,
			// which stops Check before the type and formula walks run.
			CreateWalk(OnEnterDataNode_CheckCategory, true).Do(dataTreeNode);
			CreateWalk(OnEnterDataNode_CheckType, true).Do(dataTreeNode);
			CreateWalk(OnEnterDataNode_Check, true).Do(dataTreeNode);
		}

		public delegate void TotalNodesCountFunc(int count);

		public delegate void NodeCheckedFunc();

		public event TotalNodesCountFunc TotalNodesCount;
		public event NodeCheckedFunc NodeChecked;

		//функции обхода
		public void OnEnterDataNode_Counting(DataTreeNode dataTreeNode)
		{
			totalNodesCount++;
		}

		public void OnLeaveDataNode_NodeProcessed(DataTreeNode dataTreeNode)
		{
			if(NodeChecked != null)
				NodeChecked();
		}

		public void OnEnterDataNode_CheckCategory(DataTreeNode dataTreeNode)
		{
			var treeNodeCategory = dataTreeNode.CorrespondingSchemaTreeNode.Category;
			if(treeNodeCategory != category && treeNodeCategory != Category.Common)
				throw new InvalidOperationException("В дереве данных присутствуют узлы другой категории");
		}

		public void OnEnterDataNode_CheckType(DataTreeNode dataTreeNode)
		{
            // For trees whose schema is in the data or format namespace, the node is checked
            // through TypesCollection and every failed result becomes an error. Other trees use
            // the types base entry named by the schema "type" attribute.
            if(dataTreeNode.DataTree.CorrespondingSchema.Namespace == XmlNamespaces.DataSchema || dataTreeNode.DataTree.CorrespondingSchema.Namespace == XmlNamespaces.FormatSchema)
            {
                var typesCollection = new TypesCollection();
                var type = typesCollection.GetItem(dataTreeNode.CorrespondingSchemaTreeNode);
                var results = type.Check(dataTreeNode);
                foreach (var result in results.Where(result => !result.Succeeded))
                {
                    dataTreeNode.AddError(result.Description, result.ErrorLevel);
                }
            } 
            else
            {
                var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
                // In this branch, a node is skipped silently when NeedCheck rejects it, when its
                // type name is empty, or when the tree has no types base.
                if(!NeedCheck(schemaTreeNode))
                    return;
                var typeName = schemaTreeNode.GetAttribute("type");
                if(typeName == "")
                    return;
                if(dataTreeNode.DataTree.TypesBase == null)
                    return;
                var type = dataTreeNode.DataTree.TypesBase.GetType(typeName);
                var calculatedValue = type.Check(dataTreeNode.Value);
                if(calculatedValue.Succeeded)
                    return;
                var treeNodeErrorLevel = schemaTreeNode.GetAttribute("type_error_level");
                var currentErrorLevel = calculatedValue.ErrorLevel;
                // A non-empty type_error_level attribute on the schema node overrides the level
                // that the type check returned.
                if(treeNodeErrorLevel != "")
                    currentErrorLevel = ErrorLevel.Parse(treeNodeErrorLevel);
                dataTreeNode.AddError(calculatedValue.Description, currentErrorLevel);
            }
		}

		public void OnEnterDataNode_Check(DataTreeNode dataTreeNode)
		{
		    // All formulas are gathered first and then checked against this node, so the presence
		    // formulas of children are evaluated in the parent's context.
		    var formulasToCheck = new List<CheckableFormula>();
		    var schemaTreeNode = dataTreeNode.CorrespondingSchemaTreeNode;
            //проверка Всех для Общих
			if(checkCommon && schemaTreeNode.Category == Category.Common)
			{
				var singleFormulaNode = schemaTreeNode.GetSingleNode("formula");
				if (singleFormulaNode != null)
					formulasToCheck.Add(new NodeFormula(schemaTreeNode, typesBase));
			}
            //проверка всех check
            foreach (var checkNode in schemaTreeNode.GetNodeList("check").Where(NeedCheck))
                formulasToCheck.AddRange(
                    checkNode.GetNodeList("formula").Select(formula => new CheckFormula(formula)));

			//проверка наличия или отсутствия узлов числящихся по схеме в дереве данных: 
			//сбор формул presence для того, чтобы потом их проверить
			var existingDataNodesNames = new HashSet<string>();
			foreach (var node in dataTreeNode.GetNodeList("*"))
			{
				existingDataNodesNames.Add(node.Name);
				var nodeSchemaTreeNode = node.CorrespondingSchemaTreeNode;
				if(!NeedCheck(nodeSchemaTreeNode))
					continue;
				// For each child that exists and needs checking, its imperative-presence formula
				// is collected. The flag is true only when the Syntax category is being checked.
				var presenceFormula = nodeSchemaTreeNode.GetPresenceFormula(PresenceState.Imperative, category == Category.Syntax);
				if(presenceFormula != null)
					formulasToCheck.Add(presenceFormula);
			}

			//сбор формул presence тех узлов числящихся по схеме, которых нет в дереве данных для того чтобы потом их проверить
			formulasToCheck.AddRange
				(schemaTreeNode.GetNonVirtualChildNodeList()
					.Where(n => !existingDataNodesNames.Contains(n.GetAttribute("name")) && NeedCheck(n))
					.Select(childSchemaTreeNode => childSchemaTreeNode.GetPresenceFormula(PresenceState.Redundant, false))
					.Where(presenceFormula => presenceFormula != null));

			//проверка всех формул
			foreach (var formula in formulasToCheck)
				formula.Check(dataTreeNode);
		}

		//вспомогательные методы
		private Step CreateWalk(Step.ActionFunc enterFunc, bool notifyNodeProcessed)
		{
			return notifyNodeProcessed
			       	? new RecursiveStep("*", enterFunc, OnLeaveDataNode_NodeProcessed)
			       	: new RecursiveStep("*", enterFunc, null);
		}

		private bool NeedCheck(SchemaTreeNode schemaTreeNode)
		{
			// A schema node is checked when its category equals the checked one, or when it is
			// Common and checkCommon is set.
			return category == schemaTreeNode.Category || (checkCommon && schemaTreeNode.Category == Category.Common);
		}

		private int totalNodesCount = 0;
		private TypesBase typesBase;
		private Category category;
		private bool checkCommon;
	}
}
