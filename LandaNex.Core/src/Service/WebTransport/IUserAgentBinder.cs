using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    /// <summary>
    /// Поставка UserAgent для запросов WebRequest
    /// </summary>
    public interface IUserAgentBinder
    {
        /// <summary>
        /// Значение UserAgent для WebRequest
        /// </summary>
        void SetUserAgentOf(WebRequest webRequest);
    }
}
