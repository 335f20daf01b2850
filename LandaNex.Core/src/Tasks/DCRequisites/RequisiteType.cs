/*
 * The value kinds a DC requisite can hold: String, which is the default zero, or Int.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites
{
    public enum RequisiteType
    {
        String,
        Int
    }
}
