using System;
using System.Net;
using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class ProxySettingAccessor
    {
	    private IConnectionSetting connectionSetting;
        public ProxySettingAccessor()
			:this(LandaNexCoreSettingsProvider.Instance.Settings)
        {
        }

        [ContainerConstructor]
        public ProxySettingAccessor([NotNull] IConnectionSetting connectionSetting)
        {
            this.connectionSetting = connectionSetting;
        }

		/// <summary>
		/// No gives an empty WebProxy; Own uses Address and Port unless Address is empty;
		/// InternetExplorer delegates to IEProxySettings for the given uri; any other value also
		/// gives an empty WebProxy.
		/// </summary>
		public IWebProxy GetWebProxy(Uri uri)
        {
            var proxySetting = connectionSetting.Proxy;
            switch (proxySetting.Mode)
            {
				case ProxySetting.ProxySettingMode.No:
                    return new WebProxy();
				case ProxySetting.ProxySettingMode.Own:
                    return proxySetting.Address != string.Empty ? new WebProxy(proxySetting.Address, proxySetting.Port) : new WebProxy();
				case ProxySetting.ProxySettingMode.InternetExplorer:
                    return new KE.API.Tools.IEProxySettings().GetWebProxy(uri);
                default:
                    return new WebProxy();
            }
        }

	    public NetworkCredential GetProxyCredential()
        {
            if (String.IsNullOrEmpty(connectionSetting.Proxy.Username))
                return CredentialCache.DefaultNetworkCredentials;
            var dn = new DomainUserName(connectionSetting.Proxy.Username);
            return new NetworkCredential(dn.UserName, connectionSetting.Proxy.Password, dn.Domain);
        }

	    /// <summary>
	    /// Nothing is saved when the dialog is cancelled or save is not chosen.
	    /// </summary>
	    public void UpdateCredential(NetworkCredential newProxyCredential, out bool cancel)
        {
            bool save;

            AuthenticationDialog.UpdateCredentials(System.Windows.Forms.Form.ActiveForm, newProxyCredential, out save, out cancel);
            if (cancel)
                return;
            if (save)
                SaveCredential(newProxyCredential);
        }

        private void SaveCredential(NetworkCredential newProxyCredential)
        {
            try
            {
                var provider = LandaNexCoreSettingsProvider.Instance;
                // Switches to the provider's settings so the change lands on the instance that
                // provider.Save writes.
                connectionSetting = provider.Settings;
                connectionSetting.Proxy.Username = DomainUserName.Join(newProxyCredential.UserName, newProxyCredential.Domain);
                connectionSetting.Proxy.Password = newProxyCredential.Password;
                provider.Save();
            }
            catch (Exception ex)
            {
                log.Error("Ошибка при сохранении логина/пароля прокси-сервера", ex);
                throw;
            }
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("");
    }
}
