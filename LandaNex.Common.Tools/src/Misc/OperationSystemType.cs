/*
 * Three-valued enum of operating system families; Windows is the zero default.
 */
namespace LandaNex.Common.Tools.Misc
{
    public enum OperationSystemType
    {
        Windows,
        Linux,
        Mac
    }
}
