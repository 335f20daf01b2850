/*
 * A named constant paired with a separate text for showing to users.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IDCConstant
    {
        string Name { get; }
        string UserText { get; }
    }
}
