using System;
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    /// <summary>
    ///     Информация о сервере привидущая его в рабочее состояние
    /// </summary>
    public class ServerInfo
    {
        /// <param name="serverUri">Uri сервера</param>
        /// <param name="serverHeaders">Заголовки ответа после подключения к серверу</param>
        public ServerInfo(Uri serverUri, WebHeaderCollection serverHeaders = null)
        {
            // Headers may be null when only the address is known.
            ServerUri = serverUri;
            ServerHeaders = serverHeaders;
        }

        public Uri ServerUri { get; private set; }
        public WebHeaderCollection ServerHeaders { get; private set; }
    }
}
