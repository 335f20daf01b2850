/*
 * Link value with relation and href strings as public fields.
 */
namespace KE.API.Auth.Sid
{
    public struct LinkV5
    {
        public string Rel;

        public string Href;
    }
}
