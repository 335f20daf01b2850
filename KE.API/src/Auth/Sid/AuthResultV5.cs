/*
 * Internal struct that holds a single Sid string field.
 */
namespace KE.API.Auth.Sid
{
    internal struct AuthResultV5
    {
        public string Sid;
    }
}
