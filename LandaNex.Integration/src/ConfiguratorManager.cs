/*
 * Exposes account-setup operations as a COM class. NeedConfiguration checks the active accounts
 * itself, while Run and both GoCreateAccount overloads pass their calls straight to a wrapper that
 * each instance creates in its constructor and keeps for its lifetime.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("88FF12A4-2B93-4ad0-99AB-BD9783A04862")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    public class ConfiguratorManager : _ConfiguratorManager
    {
        public ConfiguratorManager()
        {
            // All Run and GoCreateAccount calls on this instance share this one wrapper.
            configuratorWrapper = new ConfiguratorWrapper();
        }

        /// <summary>
        /// True while no account is active; reads account state directly without the core.
        /// </summary>
        public bool NeedConfiguration()
        {
            var accountUtility = new AccountUtility();
            // An empty array of active accounts yields true, and any active account yields false.
            return accountUtility.GetActiveAccounts().Length == 0;
        }

        public void Run(bool wait)
        {
            configuratorWrapper.Run(wait);
        }

        public bool GoCreateAccount(string serverName, string login, string password, string certificateName)
        {
            // The wrapper's result is returned unchanged.
            return configuratorWrapper.GoCreateAccount(serverName, login, password, certificateName);
        }

        public void GoCreateAccount()
        {
            configuratorWrapper.GoCreateAccount();
        }

        private readonly ConfiguratorWrapper configuratorWrapper;
    }
}
