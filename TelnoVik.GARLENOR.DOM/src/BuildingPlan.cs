/*
 * Computes the schema nodes to create so that a token's schema node can join a branch. The list
 * starts with the token node and grows upward through non-virtual ancestors; Branch.Build creates
 * all but its last entry.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class BuildingPlan
    {
        public BuildingPlan(SchemaTreeNode schemaTokenNode)
        {
            branchToCreate.Add(schemaTokenNode);
        }

        public List<SchemaTreeNode> GetSchemaBranchToCreate(Branch branch)
        {        
            DataTreeNode dataNodeIntersection = branch.FindIntersection(Top);
            // Adds ancestors until an open node in the branch matches the current top; returns
            // null once the schema root is passed unmatched.
            while (dataNodeIntersection == null)
            {
                SchemaTreeNode parent = GetNonVirtualAncestorNode(Top);
                if (parent == null) return null;
                branchToCreate.Add(parent);
                dataNodeIntersection = branch.FindIntersection(Top);
            }
            SchemaTreeNode newest = branchToCreate[0];
            // An open node for the token's own schema node means a sibling is needed, so one more
            // ancestor is added and the intersection moves to that node's parent.
            if (dataNodeIntersection.CorrespondingSchemaTreeNode == newest)
            {
                branchToCreate.Add(GetNonVirtualAncestorNode(Top));
                dataNodeIntersection = dataNodeIntersection.Parent;
            }
            SchemaTreeNode chief = branchToCreate[branchToCreate.Count - 2];
            // A non-multiple child of this name already under the intersection forces a climb to
            // the nearest ancestor marked multiple, plus its parent, so a new repeated instance
            // starts there; null if no ancestor is multiple.
            if (dataNodeIntersection.GetSingleNode(chief.GetAttribute("name")) != null && chief.GetAttribute("multiple") != "true")
            {
                SchemaTreeNode top = Top;
                while (top != null && top.GetAttribute("multiple") != "true")
                {
                    top = GetNonVirtualAncestorNode(top);
                    branchToCreate.Add(top);
                }
                if (top == null) return null;
                branchToCreate.Add(GetNonVirtualAncestorNode(top));
            }
            return branchToCreate;
        }

        private SchemaTreeNode Top
        {
            get { return branchToCreate[branchToCreate.Count - 1]; }
        }

        private static SchemaTreeNode GetNonVirtualAncestorNode(SchemaTreeNode schemaTreeNode)
        {
            SchemaTreeNode parentNode = schemaTreeNode.Parent;
            while (parentNode != null && parentNode.Virtual)
                parentNode = parentNode.Parent;
            return parentNode;
        }

        private readonly List<SchemaTreeNode> branchToCreate = new List<SchemaTreeNode>();
    }
}
