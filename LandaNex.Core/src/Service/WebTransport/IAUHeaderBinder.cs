/*
 * Sets an AU header on a WebRequest from an abonent id and a user id.
 */
using System;
using System.Net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface IAUHeaderBinder
    {
        void SetAUHeader(WebRequest request, Guid abonentId, Guid userId);
    }
}
