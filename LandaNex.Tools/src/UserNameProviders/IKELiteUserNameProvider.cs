/*
 * Declares a contract that exposes a non-null user name through one property.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders
{
    public interface IKELiteUserNameProvider
    {
        [NotNull]
        string Name { get; }
    }
}
