/*
 * HTTP exception handler under a separate name; it adds no members of its own.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IWebExceptionHandler : IHttpExceptionHandler
    {
    }
}
