/*
 * Splits an account name into domain and user parts, and Join builds the backslash form back from
 * them.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class DomainUserName
    {
        public DomainUserName(string name)
        {
            if (name == null)
                return;
            UserName = name;
            var idx = name.IndexOf('\\');
            if (idx >= 0)
            {
                Domain = name.Substring(0, idx);
                UserName = name.Substring(idx + 1);
                return;
            }
            idx = name.LastIndexOf('@');
            if (idx >= 0)
            {
                UserName = name.Substring(0, idx);
                Domain = name.Substring(idx + 1);
            }
        }

        public static string Join(string userName, string domain)
        {
            if (!string.IsNullOrEmpty(domain))
                return domain + "\\" + userName;
            return userName;
        }

        public string Domain { get; private set; }
        public string UserName { get; private set; }
    }
}
