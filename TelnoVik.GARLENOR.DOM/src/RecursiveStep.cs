/*
 * A Step that reapplies its own stepXPath to each match, so nested matches are visited depth-first
 * before its child steps run.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public class RecursiveStep : Step
	{
		public RecursiveStep(string stepXPath, ActionFunc enterActionFunc = null, ActionFunc leaveActionFunc = null)
			: base(stepXPath, enterActionFunc, leaveActionFunc)
		{	
		}

		public override void Do(DataTreeNode startingTreeNode)
		{
			// The starting node gets enter and leave events around the whole walk only if it
			// matches the step itself.
			DataTreeNode firstNode = startingTreeNode.GetSingleNode("self::" + stepXPath);
			if(firstNode != null)
				FireOnEnter(firstNode);
			ParametrizedDo(startingTreeNode);
			if (firstNode != null)
				FireOnLeave(firstNode);
		}

		protected override void Recursive(DataTreeNode dataTreeNode)
		{
			ParametrizedDo(dataTreeNode);
		}
	}
}
