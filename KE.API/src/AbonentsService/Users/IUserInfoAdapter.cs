/*
 * Contract that converts a transport UserInfo into its in-program form.
 */
namespace KE.API.AbonentsService.Users
{
    public interface IUserInfoAdapter
    {
        UserInfo FromTransport(UserInfo userInfo);
    }
}
