/*
 * Gives COM clients connection settings as read-only values. The URL, name, password and
 * certificate getters return empty strings, and the timeout is a constant. The proxy values are
 * read from a new ProxySettingReader on each access. Every setter goes through Throw, so assigning
 * any property fails.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    [Guid("518F301F-C487-42c8-8BF9-AC946309C5BE")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class ConnectionSettingsProxy : _ConnectionSettingsProxy
    {
        /// <summary>
        /// The constructor is private, so instances come only from Create, which
        /// CoreSettingProxy.ConnectionSettings calls.
        /// </summary>
        private ConnectionSettingsProxy()
        {
        }

        internal static ConnectionSettingsProxy Create()
        {
            return new ConnectionSettingsProxy();
        }

        public string WebServiceUrl
        {
            get { return string.Empty; }
            set { Throw(value); }
        }

        public string Name
        {
            get { return string.Empty; }
            set { Throw(value); }
        }

        public string Password
        {
            get { return string.Empty; }
            set { Throw(value); }
        }

        public string CertificateName
        {
            get { return string.Empty; }
            set { Throw(value); }
        }

        public int ConnectionTimeout
        {
            // Two minutes in milliseconds: 2 × 60 × 1000 = 120000.
            get { return (int)TimeSpan.FromMinutes(2).TotalMilliseconds; }
            set { Throw(value); }
        }

        public string ProxyAddress
        {
            // The proxy is resolved for a fixed probe address, not for any configured service
            // address.
            get { return new ProxySettingReader().GetProxy("http://www.google.com"); }
            set { Throw(value); }
        }

        public string ProxyUserName
        {
            get { return new ProxySettingReader().UserName; }
            set { Throw(value); }
        }

        public string ProxyUserPassword
        {
            get { return new ProxySettingReader().Password; }
            set { Throw(value); }
        }

        private static void Throw(object o)
        {
            // ToString runs on the assigned value first, so assigning null raises
            // NullReferenceException instead of the message below. Any other value ends in a plain
            // Exception whose message sends the user to the application's settings menu.
            o.ToString();
            throw new Exception(@"Для управления настройками Jalvelin-Экстерн Лайт следует использовать меню ""Настройки/Пользователи и организации"".");
        }
    }
}
