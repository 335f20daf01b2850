/*
 * Declares a contract that exposes two user names, each of which may be null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders
{
    public interface IUserNameProvider
    {
        [CanBeNull]
        string EnvironmentUserName { get; }

        [CanBeNull]
        string WindowsIdentityUserName { get; }
    }
}
