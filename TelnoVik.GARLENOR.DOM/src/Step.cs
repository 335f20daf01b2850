/*
 * Describes a walk over a data tree. Each step selects nodes by an XPath relative to the current
 * node and raises OnEnter and OnLeave around each one, running its child steps against every
 * selected node in between.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
	public class Step
	{
	    public delegate void ActionFunc (DataTreeNode treeNode);
		public Step ParentStep { get; private set; }
		public event ActionFunc OnEnter;
		public event ActionFunc OnLeave;

		protected string stepXPath;
		protected List<Step> childSteps = new List<Step>();

		public Step(string stepXPath, ActionFunc enterActionFunc = null, ActionFunc leaveActionFunc = null)
		{
			this.stepXPath = stepXPath;
			if (enterActionFunc != null)
				OnEnter += enterActionFunc;
			if (leaveActionFunc != null)
				OnLeave += leaveActionFunc;
		}

		public Step AddChildStep(Step step)
		{
			step.ParentStep = this;
			childSteps.Add(step);
			// Returns the parent rather than the child, so calls can be chained to add siblings.
			return this;
		}

		public virtual void Do(DataTreeNode startingTreeNode)
		{
			ParametrizedDo(startingTreeNode);
		}

		protected void ParametrizedDo(DataTreeNode dataTreeNode)
		{
			var nodeList = dataTreeNode.GetNodeList(stepXPath);
			foreach (var currentTreeNode in nodeList)
			{
				FireOnEnter(currentTreeNode);
				// For each node the order is enter, the Recursive hook (empty here), child steps
				// in insertion order, then leave.
				Recursive(currentTreeNode);
				foreach (var stepChildStep in childSteps)
					stepChildStep.ParametrizedDo(currentTreeNode);
				FireOnLeave(currentTreeNode);
			}
		}

		protected void FireOnLeave(DataTreeNode treeNode)
		{
			if (OnLeave != null) OnLeave(treeNode);
		}

		protected void FireOnEnter(DataTreeNode treeNode)
		{
            if (OnEnter != null) OnEnter(treeNode);
		}

		protected virtual void Recursive(DataTreeNode dataTreeNode)
		{}
	}
}
