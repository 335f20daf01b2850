/*
 * Turns an ordered list of string key/value pairs, where duplicate keys are allowed, into a byte
 * array.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public interface IHttpFormUrlEncodedSerializer
    {
        byte[] Serialize(List<KeyValuePair<string, string>> data);
    }
}
