/*
 * Takes an account, captures display fields from it once in the constructor, and joins them into
 * one comma-separated line for the UI.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class AccountUI
    {
        public AccountUI(IAccount account)
        {
            // Can return null when the account has no head organization, which leaves HeadOrgTitle
            // null.
            var headOrg = account.FindHeadOrganization();

            var recentCertHelper = new CertificateText(new CertificateHelper());
            // The display name is read from the account certificate: its common name or
            // organization details.
            DisplayName = recentCertHelper.GetCommonNameOrOrganizationInfo(account.Certificate);
            HeadOrgTitle = headOrg?.Title;
            ServerName = account.ServerName;
            GroupName = account.GroupName;
        }

        public override string ToString()
        {
            // GroupName is appended only when it has visible text, so a blank group adds no
            // trailing ", ".
            var result = TextHelper.Join(", ", DisplayName, HeadOrgTitle, ServerName);
            if (!string.IsNullOrWhiteSpace(GroupName))
            {
                result += ", " + GroupName;
            }
            return result;
        }

        public string ServerName { get; set; }
        public string GroupName { get; set; }
        public string HeadOrgTitle { get; set; }
        public string DisplayName { get; set; }
    }
}
