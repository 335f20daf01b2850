/*
 * Reads the current user's name from the environment or from the Windows identity, turning any
 * exception and any empty or whitespace result into null.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders
{
    using System;
    using System.Security.Principal;

    public class UserNameProvider : IUserNameProvider
    {
        /// <summary>
        /// Always joined with a backslash; LandaNexUserNameProvider keeps only the part after it.
        /// </summary>
        public string EnvironmentUserName => GetOrDefault(() => Environment.UserDomainName + @"\" + Environment.UserName);

        public string WindowsIdentityUserName => GetOrDefault(() => WindowsIdentity.GetCurrent().Name);

        private string GetOrDefault(Func<string> function)
        {
            try
            {
                var result = function();
                // Whitespace-only results count as missing, so callers need only one null check.
                return string.IsNullOrWhiteSpace(result) ? null : result;
            }
            catch
            {
                return null;
            }
        }
    }
}
