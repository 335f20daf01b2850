/*
 * Holds one requisite as a pair of its RequisiteInfo description and a string value, both fixed at
 * construction.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites
{
	public class DCRequisite
	{
		public DCRequisite(RequisiteInfo requisiteInfo, string value)
		{
			RequisiteInfo = requisiteInfo;
			Value = value;
		}

		public RequisiteInfo RequisiteInfo{ get; private set; }
		public string Value { get; private set; }
	}
}
