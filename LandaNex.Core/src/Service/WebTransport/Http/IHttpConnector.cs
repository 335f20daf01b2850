/*
 * Declares the HTTP connector contract. It extends the KE.API base connector with two additions:
 * exception handlers that receive a WebException together with the raw response bytes, and a flag
 * that suppresses UI.
 */
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IHttpConnector : KE.API.Tools.Http.IHttpConnectorBase
    {
        void AddExceptionHandler(IHttpExceptionHandler exceptionHandler);
        /// <summary>
        /// Write-only, so callers can set it but cannot read it back through this interface.
        /// </summary>
        bool SuppressUI { set; }
    }

    [System.Obsolete("sidorov. Не нужно больше писать реализации этого интерфейса! Старайся обойтись только WebExceptionHandler. В будущем планируется переписать весь транспорт и выпилить множество этих запутанных обработчиков")]
    public interface IHttpExceptionHandler
    {
        void OnExceptionReceived(WebException webException, byte[] responseData);
    }
}
