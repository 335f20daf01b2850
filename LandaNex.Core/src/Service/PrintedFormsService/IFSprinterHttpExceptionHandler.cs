/*
 * Adds no members to IHttpExceptionHandler; it exists only as a distinct type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public interface IFSprinterHttpExceptionHandler : IHttpExceptionHandler
    {
    }
}
