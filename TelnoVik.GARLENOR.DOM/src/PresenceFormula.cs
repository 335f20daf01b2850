/*
 * Checks that a data node's actual presence matches the presence state its schema formula
 * computes, adding an error on mismatch.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class PresenceFormula : CheckableFormula
	{
		private readonly PresenceState actualPresenceState;
		private readonly string nodeDescription;
		private readonly bool checkRedundant;

		public PresenceFormula(SchemaTreeNode schemaTreeNode, PresenceState actual, bool checkRedundant)
			: base(schemaTreeNode)
		{
			actualPresenceState = actual;
			// Description of the parent schema node, used to name the node in default messages.
			nodeDescription = schemaTreeNode.Parent.Description;
			this.checkRedundant = checkRedundant;
		}

		protected override void InternalCheck(DataTreeNode dataTreeNode, object calculatedValue)
		{
			var expectedPresenceState = (PresenceState) calculatedValue;
			// Possible on either side means no constraint, and an expected Redundant is only
			// enforced when checkRedundant is set.
			if (actualPresenceState == PresenceState.Possible || expectedPresenceState == PresenceState.Possible)
				return;
			if (expectedPresenceState == PresenceState.Redundant && !checkRedundant)
				return;
			if (expectedPresenceState != actualPresenceState)
			{
				// A formula description from the schema replaces the default text; the default
				// depends on whether the node was expected to be present or absent.
				string message = formulaDescription;
				if (message == "")
				{
					if (expectedPresenceState == PresenceState.Imperative)
						message = "Отсутствует обязательный реквизит, показатель или раздел '" + nodeDescription + "'";
					else
						message = "Реквизит, показатель или раздел '" + nodeDescription + "' должен отсутствовать";
				}
				AddError(dataTreeNode, message);
			}
		}
	}
}
