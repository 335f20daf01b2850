/*
 * Describes a requisite by its name and RequisiteType; both are set once in the constructor and
 * cannot change.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites
{
	public class RequisiteInfo
	{
		public RequisiteInfo(string name, RequisiteType requisiteType)
		{
			Name = name;
			RequisiteType = requisiteType;
		}

		public string Name
		{
			get;
		}

		public RequisiteType RequisiteType
		{
			get;
		}
	}
}
